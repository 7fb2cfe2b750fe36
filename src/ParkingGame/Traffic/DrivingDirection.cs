namespace ParkingGame.Traffic
{
    /// <summary>
    /// The way a traffic car drives its chain of traffic points: from each point to the next one
    /// (Ordered) or back to the previous one (Inversed).
    /// </summary>
    public enum DrivingDirection
    {
        Ordered,
        Inversed
    }
}
