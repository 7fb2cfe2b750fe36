namespace ParkingGame.GameConfiguration
{
    /// <summary>
    /// How a level's run is scored: by time, by drift points or by driving comfort.
    /// </summary>
    public enum ScoringMode
    {
        Time,
        Drift,
        Comfort
    }
}
