using ParkingGame.GameConfiguration;
using UnityEngine;

namespace ParkingGame.Scoring {
    //All possible things to calculate score as constants, nothing more.
    public static class LevelScoreValues {
        /// <summary>
        /// Left at its default of 0.
        /// </summary>
        public static readonly int TimeScoreMin;

        /// <summary>
        /// The score for matching the best time, and the threshold for 3 stars.
        /// </summary>
        public static readonly int TimeScoreMax = 5000;
    }
}
