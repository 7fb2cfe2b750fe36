using System.Collections.Generic;

namespace ParkingGame.Levels
{
    /// <summary>
    /// A level's settings for a run: its name, the time to beat and further values keyed by the
    /// names of LevelSettingsParameters.
    /// </summary>
    public class LevelSettings
    {
        public string LevelName { get; set; }

        public Dictionary<object, object> LevelParameters { get; set; }

        public float TargetTime { get; set; }
    }
}
