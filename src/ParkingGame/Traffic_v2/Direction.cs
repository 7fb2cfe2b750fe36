namespace ParkingGame.Traffic_v2
{
    /// <summary>
    /// The way a traffic car turns (TrafficClientBase.CarTurnDirection).
    /// </summary>
    public enum Direction
    {
        Straight,
        Left,
        Right
    }
}
