using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ParkingGame.Statistics
{
    /// <summary>
    /// The player's statistics as saved between sessions: the totals, the history of finished runs,
    /// the stats of each level (by mode, difficulty, vehicle and level) and of each vehicle type.
    /// </summary>
    [Serializable]
    public class StatisticsData
    {
        [Serializable]
        public class GameStats
        {
            public int levelsMin1Stars;
            public int levels3Stars;
            /// <summary>
            /// Levels finished within their time to beat.
            /// </summary>
            public int levelsGolden;
            /// <summary>
            /// The best star counts of all levels together.
            /// </summary>
            public int starCount;
            /// <summary>
            /// The best scores of the levels of the mode last played together.
            /// </summary>
            public int totalModeScore;
            public int runs3Stars;
            public int runs2Stars;
            public int Collisions;
        }

        [Serializable]
        public class LevelStats
        {
            public int FailsCount;
            public int StarCount;
            public bool Golden;
        }

        [Serializable]
        public class CarStats
        {
            public float Distance;
            public float DistanceReverse;
            /// <summary>
            /// Driven since the vehicle's last collision.
            /// </summary>
            public float DistanceClean;
        }

        public GameStats GameStatTotal = new GameStats();
        public List<LevelHistoryData> LevelHistory = new List<LevelHistoryData>();
        public Dictionary<string, LevelStats> levelStats = new Dictionary<string, LevelStats>();
        public Dictionary<VehicleType, CarStats> carStats = new Dictionary<VehicleType, CarStats>();
        /// <summary>
        /// The most collisions in one run.
        /// </summary>
        public int maxConsecutiveHits;

        /// <summary>
        /// The stats of the level and of the vehicle type last played.
        /// </summary>
        [JsonIgnore]
        public LevelStats currentLevelStats;
        [JsonIgnore]
        public CarStats currentCarStats;

        public LevelHistoryData GetLastScore()
        {
            return LevelHistory.Count > 0 ? LevelHistory[LevelHistory.Count - 1] : null;
        }
    }
}
