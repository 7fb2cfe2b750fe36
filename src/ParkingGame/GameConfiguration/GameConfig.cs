using System;
using System.Collections.Generic;


namespace ParkingGame.GameConfiguration
{
    /// <summary>
    /// Root config that is loaded from the binary resource.
    /// </summary>
    public class GameConfig
    {
        public GameConfig()
        {
            // Empty order and default time settings, so a config missing these values still works.
            // ModeConfigs and CustomParameterNames stay null.
            GameModeOrder = new GameMode[0];
            TimeSettings = new TimeSettings();
        }

        public bool EndGameAtCrash
        {
            get;
            set;
        }
        public ScoringMode ScoringMode
        {
            get;
            set;
        }
        public TimeSettings TimeSettings
        {
            get;
            set;
        }
        public GameMode[] GameModeOrder
        {
            get;
            set;
        }
        public string[] CustomParameterNames
        {
            get;
            set;
        }
        public Dictionary<GameMode, GameModeConfig> ModeConfigs
        {
            get;
            set;
        }
        /// <summary>
        /// Tries to get scenery of a level of a game mode. Level can have its own scenery. Then game mode is used to get scenery.
        /// </summary>
        /// <param name="gameMode">Game mode</param>
        /// <param name="levelName">Level name</param>
        /// <param name="sceneryName">Scenery name</param>
        public bool TryGetSceneryName(GameMode gameMode, string levelName, out string sceneryName)
        {
            GameModeConfig modeConfig;
            // An unknown mode or null ModeConfigs returns false with a null name, without going
            // through any level fallback.
            if (ModeConfigs != null && ModeConfigs.TryGetValue(gameMode, out modeConfig))
            {
                return modeConfig.TryGetSceneryName(levelName, out sceneryName);
            }
            sceneryName = null;
            return false;
        }
        /// <summary>
        /// Tries to get vehicle type of a level of a game mode. Level can have its own vehicle type. Then game mode is used to get vehicle type.
        /// </summary>
        /// <param name="gameMode">Game mode</param>
        /// <param name="levelName">Level name</param>
        /// <param name="vehicleType">Vehicle type</param>
        public bool TryGetVehicleType(GameMode gameMode, string levelName, out VehicleType vehicleType)
        {
            GameModeConfig modeConfig;
            if (ModeConfigs != null && ModeConfigs.TryGetValue(gameMode, out modeConfig))
            {
                return modeConfig.TryGetVehicleType(levelName, out vehicleType);
            }
            // A missing mode reports VehicleType.NotSet.
            vehicleType = VehicleType.NotSet;
            return false;
        }
        /// <summary>
        /// <see cref="GameMode"/> value which contains <see cref="VehicleType"/> specified in <paramref name="vehicleType"/>.
        /// </summary>
        /// <param name="vehicleType"><see cref="VehicleType"/> to search in <see cref="ModeConfigs"/> values.</param>
        /// <param name="gameMode">Output <see cref="GameMode"/> value with specified <see cref="VehicleType"/>.</param>
        /// <returns>True if game mode is found, otherwise False.</returns>
        public bool TryGetGameModeWithDefaultVehicle(VehicleType vehicleType, out GameMode gameMode)
        {
            if (ModeConfigs != null)
            {
                // Walks the enum's declaration order, so the first matching mode wins when several
                // share the vehicle type. Only the mode-level VehicleType is compared; level
                // overrides are ignored.
                foreach (var potentialGameMode in Enum.GetValues(typeof(GameMode)))
                {
                    GameMode mode = (GameMode)potentialGameMode;
                    GameModeConfig modeConfig;
                    if (ModeConfigs.TryGetValue(mode, out modeConfig) && modeConfig.VehicleType == vehicleType)
                    {
                        gameMode = mode;
                        return true;
                    }
                }
            }
            gameMode = GameMode.NotSet;
            return false;
        }
        /// <summary>
        /// Tries to get custom parameter of a level of a game mode. Level can have its own custom parameters.
        /// Then game mode is used to get custom parameter.
        /// </summary>
        /// <param name="gameMode">Game mode</param>
        /// <param name="levelName">Level name</param>
        /// <param name="customParameterName">Key of <see cref="GameModeConfig.CustomParameters"/></param>
        /// <param name="customParameterValue">Value of <see cref="GameModeConfig.CustomParameters"/></param>
        public bool TryGetCustomParameter(GameMode gameMode, string levelName, string customParameterName, out string customParameterValue)
        {
            GameModeConfig modeConfig;
            if (ModeConfigs != null && ModeConfigs.TryGetValue(gameMode, out modeConfig))
            {
                return modeConfig.TryGetCustomParameter(levelName, customParameterName, out customParameterValue);
            }
            customParameterValue = null;
            return false;
        }
        /// <summary>
        /// Tries to get view parameter of a level of a game mode. Level can have its own view parameters.
        /// Then game mode is used to get custom parameter.
        /// </summary>
        /// <param name="gameMode">Game mode</param>
        /// <param name="levelName">Level name</param>
        /// <param name="customParameterName">Key of <see cref="GameModeConfig.CustomViewParameters"/></param>
        /// <param name="customParameterValue">Value of <see cref="GameModeConfig.CustomViewParameters"/></param>
        public bool TryGetCustomParameter(GameMode gameMode, string levelName, string customParameterName, out object customParameterValue)
        {
            GameModeConfig modeConfig;
            if (ModeConfigs != null && ModeConfigs.TryGetValue(gameMode, out modeConfig))
            {
                return modeConfig.TryGetCustomParameter(levelName, customParameterName, out customParameterValue);
            }
            customParameterValue = null;
            return false;
        }
        /// <summary>
        /// Mode-level view parameter lookup that never consults levels.
        /// </summary>
        public bool TryGetCustomParameter(GameMode gameMode, string customParameterName, out object customParameterValue)
        {
            GameModeConfig modeConfig;
            if (ModeConfigs != null && ModeConfigs.TryGetValue(gameMode, out modeConfig))
            {
                return modeConfig.TryGetCustomParameter(customParameterName, out customParameterValue);
            }
            customParameterValue = null;
            return false;
        }
    }
}
