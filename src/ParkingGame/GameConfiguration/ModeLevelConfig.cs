namespace ParkingGame.GameConfiguration
{
    /// <summary>
    /// Per-level overrides. Empty SceneryName means no override.
    /// </summary>
    public class ModeLevelConfig : CommonConfig
    {
        public ModeLevelConfig()
        {
        }
        /// <summary>
        /// Tries to get <see cref="CommonConfig.CustomParameters"/> value by its <paramref name="customParameterName"/>.
        /// </summary>
        /// <param name="customParameterName">Key of <see cref="CommonConfig.CustomParameters"/> dictionary.</param>
        /// <param name="customParameterValue">Value of <see cref="CommonConfig.CustomParameters"/> dictionary.</param>
        /// <returns>True if such key exists in dictionary, otherwise False.</returns>
        public bool TryGetCustomParameter(string customParameterName, out string customParameterValue)
        {
            // Reads only the level's CustomParameters, never the mode's.
            if (CustomParameters != null && CustomParameters.TryGetValue(customParameterName, out customParameterValue))
                return true;
            customParameterValue = null;
            return false;
        }
    }
}
