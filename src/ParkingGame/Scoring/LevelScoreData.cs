/*
 * Saved record for one level and one vehicle: best time, best score, star count and lock state.
 */
using System;

namespace ParkingGame.Scoring {
    [Serializable]
    public class LevelScoreData {
        public LevelScoreData() {

        }

        public float TimeBest { get; set; }

        public int ScoreBest { get; set; }

        public int StarCount { get; set; }

        public LevelState LevelState { get; set; }
    }
}
