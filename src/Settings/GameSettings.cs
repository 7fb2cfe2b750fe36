namespace Settings
{
    /// <summary>
    /// The player's current choice of level, and the settings of the level that was loaded last.
    /// </summary>
    public class GameSettings
    {
        private static GameSettings instance;

        public static GameSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameSettings();
                }
                return instance;
            }
        }

        public LevelSettings levelSettings;
        public LevelSettings loadedLevelSettings;

        private GameSettings()
        {
            levelSettings = new LevelSettings();
            loadedLevelSettings = new LevelSettings(levelSettings);
        }

        /// <summary>
        /// Takes back the choice of the level that was loaded last, through the setters so that
        /// listeners hear of it.
        /// </summary>
        public void ResetLevelSettingsToLoaded()
        {
            levelSettings.GameMode = loadedLevelSettings.GameMode;
            levelSettings.GameDifficulty = loadedLevelSettings.GameDifficulty;
            levelSettings.LevelName = loadedLevelSettings.LevelName;
            levelSettings.VehicleType = loadedLevelSettings.VehicleType;
        }
    }
}
