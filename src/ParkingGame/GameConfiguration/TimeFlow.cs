namespace ParkingGame.GameConfiguration
{
    /// <summary>
    /// Whether the level clock counts the time up from zero or down from the limit.
    /// </summary>
    public enum TimeFlow
    {
        Up,
        Down
    }
}
