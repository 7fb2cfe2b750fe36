namespace ParkingGame.Gameplay
{
    /// <summary>
    /// How a level ended: parked, or failed by a crash, a mine, a timeout or lost points.
    /// </summary>
    public enum GameResult
    {
        Success,
        Failed
    }
}
