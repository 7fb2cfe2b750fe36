namespace ParkingGame.Cameras
{
    /// <summary>
    /// Where on the vehicle a camera point sits, or Free for a camera that is moved freely.
    /// </summary>
    public enum RelativeCameraPosition
    {
        Center,
        Back,
        Bonnet,
        Free
    }
}
