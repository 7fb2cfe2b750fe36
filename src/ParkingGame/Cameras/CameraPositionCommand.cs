/*
 * Switch button command holding an inspector-set camera type and position.
 */
namespace ParkingGame.Cameras {
	public class CameraPositionCommand : SwitchButtonCommand {
		public CameraType cameraType;
		public RelativeCameraPosition cameraPosition;

    }
}
