namespace ParkingGame.VehicleSettings
{
    /// <summary>
    /// A vehicle type's settings for a difficulty, "VehicleSettings/&lt;type&gt;_&lt;difficulty&gt;_VehicleSettings"
    /// in Resources (XML): where its cameras sit.
    /// </summary>
    public class VehicleSettingsData
    {
        public VehicleSettingsData()
        {
            CameraSettings = new CarCameraSettings();
        }

        public CarCameraSettings CameraSettings { get; set; }
    }
}
