/*
 * Loads the game configuration from the binary resource "GameConfig/GameConfig" through LoadData,
 * substituting an empty GameConfig when nothing loads. Callers reach it through a lazily created
 * shared instance. LoadGameModeConfig picks one mode's settings from that config and keeps them in
 * ModeConfig.
 */
using ParkingGame.DataManagement;


namespace ParkingGame.GameConfiguration
{
    public class GameConfigDataManager : BinaryResourcesDataManager
    {
        private readonly string pathBase = "GameConfig/GameConfig";
        private static GameConfigDataManager instance;

        public GameConfigDataManager()
        {
        }

        public GameConfig Config
        {
            get;
            private set;
        }
        public GameModeConfig ModeConfig
        {
            get;
            private set;
        }
        public static GameConfigDataManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameConfigDataManager();
                    // Loading here means Config is already set for anyone using Instance.
                    instance.LoadGameConfig();
                }
                return instance;
            }
        }
        public GameModeConfig LoadGameModeConfig(GameMode gameMode)
        {
            if (Config == null)
            {
                LoadGameConfig();
            }
            GameModeConfig modeConfig;
            // When the mode has no entry, ModeConfig keeps its previous value, which is null if no
            // mode was picked yet, and that value is returned.
            if (Config.ModeConfigs != null && Config.ModeConfigs.TryGetValue(gameMode, out modeConfig))
            {
                ModeConfig = modeConfig;
            }
            return ModeConfig;
        }
        public GameConfig LoadGameConfig()
        {
            Config = LoadData<GameConfig>(pathBase);
            if (Config == null)
            {
                // The fallback has an empty mode order, default time settings and null
                // ModeConfigs.
                Config = new GameConfig();
            }
            return Config;
        }
    }
}
