namespace ParkingGame.Gameplay
{
    /// <summary>
    /// What ends a level after a wait: reaching the end area ends it as a success once the vehicle
    /// is parked, a crash into an obstacle or a mine ends it as failed.
    /// </summary>
    public static class CrashHandling
    {
        public enum CrashContext
        {
            EndAreaCrash,
            ObstacleCrash,
            MineCrash
        }

        public static GameResult GetResult(CrashContext crashContext)
        {
            return crashContext == CrashContext.EndAreaCrash ? GameResult.Success : GameResult.Failed;
        }
    }
}
