using System;

namespace ParkingGame.Statistics
{
    /// <summary>
    /// One finished run of a level, as the statistics keep it.
    /// </summary>
    [Serializable]
    public class LevelHistoryData
    {
        public string LevelName { get; set; }

        public GameMode GameMode { get; set; }

        public GameDifficulty GameDifficulty { get; set; }

        public VehicleType Vehicle { get; set; }

        public int Score { get; set; }

        public int StarCount { get; set; }

        /// <summary>
        /// The run beat the level's best score.
        /// </summary>
        public bool WasHighscore { get; set; }

        /// <summary>
        /// The level had no score before the run.
        /// </summary>
        public bool PlayedFirstTime { get; set; }
    }
}
