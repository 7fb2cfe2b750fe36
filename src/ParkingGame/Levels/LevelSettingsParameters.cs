namespace ParkingGame.Levels
{
    /// <summary>
    /// The names of the values a LevelSettings keeps in its LevelParameters.
    /// </summary>
    public enum LevelSettingsParameters
    {
        DefaultTimeLimit
    }
}
