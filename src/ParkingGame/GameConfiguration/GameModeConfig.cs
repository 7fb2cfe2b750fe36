using System.Collections.Generic;
using System;

namespace ParkingGame.GameConfiguration
{
    /// <summary>
    /// Per-mode config; a level's value overrides the mode's value.
    /// </summary>
    public class GameModeConfig : CommonConfig
    {
        public GameModeConfig()
        {
        }

        public Dictionary<string, ModeLevelConfig> LevelsConfig
        {
            get;
            set;
        }
        /// <summary>
        /// Tries to get scenery of a level. Level can have its own scenery. Then <see cref="GameModeConfig.SceneryName"/> is used to get scenery.
        /// </summary>
        /// <param name="levelName">Level name</param>
        /// <param name="sceneryName">Scenery name</param>
        public bool TryGetSceneryName(string levelName, out string sceneryName)
        {
            ModeLevelConfig activeLevelConfig;
            // An empty or null level scenery falls back to the mode's scenery.
            if (LevelsConfig != null && LevelsConfig.TryGetValue(levelName, out activeLevelConfig) && !string.IsNullOrEmpty(activeLevelConfig.SceneryName))
            {
                sceneryName = activeLevelConfig.SceneryName;
                return true;
            }
            if (!string.IsNullOrEmpty(SceneryName))
            {
                sceneryName = SceneryName;
                return true;
            }
            sceneryName = null;
            return false;
        }
        /// <summary>
        /// Tries to get vehicle type of a level. Level can have its own vehicle type. Then <see cref="GameModeConfig.VehicleType"/> is used to get vehicle type.
        /// </summary>
        /// <param name="levelName">Level name</param>
        /// <param name="vehicleType">Vehicle type</param>
        public bool TryGetVehicleType(string levelName, out VehicleType vehicleType)
        {
            ModeLevelConfig activeLevelConfig;
            // A level or mode holding NotSet has no vehicle type of its own: the level falls back
            // to the mode, and a mode without one answers false.
            if (LevelsConfig != null && LevelsConfig.TryGetValue(levelName, out activeLevelConfig) && Enum.IsDefined(typeof(VehicleType), activeLevelConfig.VehicleType) && activeLevelConfig.VehicleType != VehicleType.NotSet)
            {
                vehicleType = activeLevelConfig.VehicleType;
                return true;
            }
            if (Enum.IsDefined(typeof(VehicleType), VehicleType) && VehicleType != VehicleType.NotSet)
            {
                vehicleType = VehicleType;
                return true;
            }
            vehicleType = VehicleType.NotSet;
            return false;
        }
        /// <summary>
        /// Tries to get custom parameter of a level. Level can have its own CustomParameters. 
        /// Then <see cref="GameModeConfig.CustomParameters"/> is used to get parameter.
        /// </summary>
        /// <param name="levelName">Level name</param>
        /// <param name="customParameterName">Key of <see cref="GameModeConfig.CustomParameters"/></param>
        /// <param name="customParameterValue">Value of <see cref="GameModeConfig.CustomParameters"/></param>
        public bool TryGetCustomParameter(string levelName, string customParameterName, out string customParameterValue)
        {
            ModeLevelConfig activeLevelConfig;
            // When the level exists, its result is final: a missing key returns false and does not
            // fall back to the mode's CustomParameters.
            if (LevelsConfig != null && LevelsConfig.TryGetValue(levelName, out activeLevelConfig))
            {
                return activeLevelConfig.TryGetCustomParameter(customParameterName, out customParameterValue);
            }
            if (CustomParameters != null && CustomParameters.TryGetValue(customParameterName, out customParameterValue))
            {
                return true;
            }
            customParameterValue = null;
            return false;
        }
        /// <summary>
        /// Tries to get view parameter of a level. Level can have its own CustomViewParameters. 
        /// Then <see cref="GameModeConfig.CustomViewParameters"/> is used to get parameter.
        /// </summary>
        /// <param name="levelName">Level name</param>
        /// <param name="customParameterName">Key of <see cref="GameModeConfig.CustomViewParameters"/></param>
        /// <param name="customParameterValue">Value of <see cref="GameModeConfig.CustomViewParameters"/></param>
        public bool TryGetCustomParameter(string levelName, string customParameterName, out object customParameterValue)
        {
            ModeLevelConfig activeLevelConfig;
            // When the level exists, view lookups never reach the mode's dictionary.
            if (LevelsConfig != null && LevelsConfig.TryGetValue(levelName, out activeLevelConfig))
            {
                // Resolves to CommonConfig's object overload, which reads the level's
                // CustomViewParameters.
                return activeLevelConfig.TryGetCustomParameter(customParameterName, out customParameterValue);
            }
            if (CustomViewParameters != null && CustomViewParameters.TryGetValue(customParameterName, out customParameterValue))
            {
                return true;
            }
            customParameterValue = null;
            return false;
        }
    }
}
