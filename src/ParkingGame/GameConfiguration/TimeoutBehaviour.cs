namespace ParkingGame.GameConfiguration
{
    /// <summary>
    /// What happens when a level's time limit runs out.
    /// </summary>
    public enum TimeoutBehaviour
    {
        Fail,
        Continue
    }
}
