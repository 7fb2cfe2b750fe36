using ParkingGame.Cameras;

namespace ParkingGame.VehicleSettings
{
    /// <summary>
    /// Where the vehicle's cabin camera and its mirror cameras sit, and which mirrors it has.
    /// </summary>
    public class CarCameraSettings
    {
        public CarCameraSettings()
        {
            CabCameraPlacement = new CabinCamera.CamerasPlacement();
        }

        public CabinCamera.CamerasPlacement CabCameraPlacement { get; set; }
        public bool UseMirrors { get; set; }
        public bool UseMiddleMirror { get; set; }
    }
}
