namespace ParkingGame.Cameras
{
    /// <summary>
    /// The camera the player looks through: the outside camera (CarCameras) or the cabin camera
    /// (CabinCamera).
    /// </summary>
    public enum CameraType
    {
        Outside,
        Cabin
    }
}
