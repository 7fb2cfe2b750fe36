using System.Collections.Generic;


namespace ParkingGame.GameConfiguration
{
    /// <summary>
    /// Fields shared by mode-level and level-level config.
    /// </summary>
    public class CommonConfig
    {
        public CommonConfig()
        {
            // Non-null default so lookups can test for emptiness. Both dictionaries start null,
            // and readers check them.
            SceneryName = string.Empty;
            VehicleType = VehicleType.NotSet;
        }

        public string SceneryName
        {
            get;
            set;
        }
        public VehicleType VehicleType
        {
            get;
            set;
        }
        public Dictionary<string, string> CustomParameters
        {
            get;
            set;
        }
        public Dictionary<string, object> CustomViewParameters
        {
            get;
            set;
        }
        /// <summary>
        /// Tries to get <see cref="CustomViewParameters"/> value by its <paramref name="customParameterName"/>.
        /// </summary>
        /// <param name="customParameterName">Key of <see cref="CustomViewParameters"/> dictionary.</param>
        /// <param name="customParameterValue">Value of <see cref="CustomViewParameters"/> dictionary.</param>
        /// <returns>True if such key exists in dictionary, otherwise False.</returns>
        public bool TryGetCustomParameter(string customParameterName, out object customParameterValue)
        {
            // A null dictionary is treated the same as a missing key.
            if (CustomViewParameters != null && CustomViewParameters.TryGetValue(customParameterName, out customParameterValue))
                return true;
            customParameterValue = null;
            return false;
        }
    }
}
