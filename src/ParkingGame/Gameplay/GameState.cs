namespace ParkingGame.Gameplay
{
    /// <summary>
    /// Where the level is: being loaded, waiting for the player to drive off, played, or finished
    /// with the end screen shown.
    /// </summary>
    public enum GameState
    {
        Loading,
        WaitingForPlayer,
        Playing,
        EndGameScreen
    }
}
