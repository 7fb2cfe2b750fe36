/*
 * Holds the player's level choice and raises a per-setting event whenever a property is set.
 * Setting GameMode reloads the mode config through GameConfigDataManager before listeners are
 * told. The SceneryName and VehicleType getters read that loaded config first: the entry for the
 * current LevelName, then the mode-wide value, and only then the stored field. Values read back
 * can therefore differ from what was set.
 */
using System;
using ParkingGame.GameConfiguration;
using UnityEngine;

namespace Settings
{
    [Serializable]
    public class LevelSettings
    {
        #region Constructors

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public LevelSettings()
        {
            // Enum fields still hold 0 here; if 0 is not a member, the first value Enum.GetValues
            // returns is used instead.
            gameDifficulty = GameDifficulty.Baby;

            if (!Enum.IsDefined(typeof (VehicleType), vehicleType))
            {
                vehicleType = GetFirstDefinedEnum<VehicleType>();
            }

            if (!Enum.IsDefined(typeof (GameMode), gameMode))
            {
                gameMode = GetFirstDefinedEnum<GameMode>();
            }

            // Loads the starting mode's config so the config-backed getters have data before
            // GameMode is ever set.
            GameConfigDataManager.Instance.LoadGameModeConfig(gameMode);
        }

        /// <summary>
        /// This is a constructor that takes an object and fills up its settings as copy from passed object.
        /// </summary>
        public LevelSettings(LevelSettings levelSettings)
        {
            // Copies only the five stored fields: gameplayType stays default, no config is loaded
            // and no event handlers carry over.
            levelName = levelSettings.levelName;
            sceneryName = levelSettings.sceneryName;
            vehicleType = levelSettings.vehicleType;
            gameMode = levelSettings.gameMode;
            gameDifficulty = levelSettings.gameDifficulty;
        }

        #endregion

        #region Public members

        public GameplayType GameplayType
        {
            get { return gameplayType; }
            set
            {
                gameplayType = value;
                // Only the gameplay type event fires; OnSettingChanged is not called for this
                // property.
                OnGameplayTypeChanged(gameplayType);
            }
        }

        public string LevelName
        {
            get { return levelName; }
            set
            {
                levelName = value;
                OnSettingChanged();
            }
        }

        public string SceneryName
        {
            // May return a config value rather than the one last assigned.
            get { return GetSceneryName(); }
            set
            {
                sceneryName = value;
                OnSettingChanged();
            }
        }

        public GameMode GameMode
        {
            get
            {
                return gameMode;
            }
            set
            {
                gameMode = value;
                // Loading before raising the event lets handlers that read SceneryName or
                // VehicleType see the new mode's values.
                GameConfigDataManager.Instance.LoadGameModeConfig(gameMode);
                OnGameModeChanged(value);
                OnSettingChanged();
            }
        }

        public VehicleType VehicleType
        {
            get
            {
                // May return a config value rather than the one last assigned.
                return GetVehicleType();
            }
            set
            {
                vehicleType = value;
                OnVehicleTypeChanged(value);
                OnSettingChanged();
            }
        }

        public GameDifficulty GameDifficulty
        {
            get { return gameDifficulty; }
            set
            {
                gameDifficulty = value;
                OnGameDifficultyChanged(value);
                OnSettingChanged();
            }
        }

        #endregion

        #region Private members

        private GameplayType gameplayType;
        /// <summary>
        /// Default key used to find this level's entry in the mode config.
        /// </summary>
        private string levelName = "level01";
        private string sceneryName = String.Empty;
	
        private GameMode gameMode;
        private GameDifficulty gameDifficulty;
        private VehicleType vehicleType;

        private string GetSceneryName()
        {
            // For example, with LevelName "level01": a non-empty SceneryName in that level's entry
            // wins, else the mode's non-empty SceneryName, else the stored field.
            GameModeConfig gameModeConfig = GameConfigDataManager.Instance.ModeConfig;
            if (gameModeConfig != null)
            {
                ModeLevelConfig modeLevelConfig;
                if (gameModeConfig.LevelsConfig != null
                    && gameModeConfig.LevelsConfig.TryGetValue(LevelName, out modeLevelConfig)
                    && !String.IsNullOrEmpty(modeLevelConfig.SceneryName))
                {
                    return modeLevelConfig.SceneryName;
                }

                if (!String.IsNullOrEmpty(gameModeConfig.SceneryName))
                {
                    return gameModeConfig.SceneryName;
                }
            }

            return sceneryName;
        }

        private VehicleType GetVehicleType()
        {
            GameModeConfig gameModeConfig = GameConfigDataManager.Instance.ModeConfig;
            if (gameModeConfig != null)
            {
                ModeLevelConfig modeLevelConfig;
                // A level entry's vehicle counts only if it is a defined VehicleType member;
                // otherwise the mode-wide value is tried, then the stored field.
                if (gameModeConfig.LevelsConfig != null
                    && gameModeConfig.LevelsConfig.TryGetValue(LevelName, out modeLevelConfig)
                    && Enum.IsDefined(typeof (VehicleType), modeLevelConfig.VehicleType))
                {
                    return modeLevelConfig.VehicleType;
                }

                if (Enum.IsDefined(typeof (VehicleType), gameModeConfig.VehicleType))
                {
                    return gameModeConfig.VehicleType;
                }
            }

            return vehicleType;
        }

        /// <summary>
        /// Returns the first entry of Enum.GetValues, or default(T), that is 0, for an enum with no
        /// members.
        /// </summary>
        private T GetFirstDefinedEnum<T>() where T : struct
        {
            if (!typeof (T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }

            var enumItems = Enum.GetValues(typeof (T));

            if (enumItems.Length > 0)
            {
                return (T) enumItems.GetValue(0);
            }

            return default(T);
        }

        #endregion

        /// <summary>
        /// True for Sandbox and any mode whose value compares greater; false when GameMode has no
        /// member named Sandbox. For example, if Sandbox is 3, mode 4 also counts.
        /// </summary>
        public bool IsModeSandbox()
        {
            return Enum.IsDefined(typeof (GameMode), "Sandbox")
                &&  GameMode >= (GameMode) Enum.Parse(typeof (GameMode), "Sandbox");
        }

        #region Settings changed

        public event Action<GameplayType> GameplayTypeChanged;

        /// <summary>
        /// Each raiser checks for subscribers first, since invoking a null delegate would throw.
        /// </summary>
        private void OnGameplayTypeChanged(GameplayType gameType)
        {
            if (GameplayTypeChanged != null)
            {
                GameplayTypeChanged(gameType);
            }
        }

        public event Action<GameMode> GameModeChanged;

        private void OnGameModeChanged(GameMode gameMode)
        {
            if (GameModeChanged != null)
            {
                GameModeChanged(gameMode);
            }
        }

        public event Action<VehicleType> VehicleTypeChanged;

        private void OnVehicleTypeChanged(VehicleType vehicleType)
        {
            if (VehicleTypeChanged != null)
            {
                VehicleTypeChanged(vehicleType);
            }
        }

        public event Action<GameDifficulty> GameDifficultyChanged;

        private void OnGameDifficultyChanged(GameDifficulty gameDifficulty)
        {
            if (GameDifficultyChanged != null)
            {
                GameDifficultyChanged(gameDifficulty);
            }
        }

        #endregion

        private void OnSettingChanged()
        {
        }
    }
}
