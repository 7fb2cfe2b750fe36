using System;
using System.Collections.Generic;

namespace ParkingGame.Scoring
{
    /// <summary>
    /// The saved scores of one mode and difficulty: for each level, the score of each vehicle type.
    /// </summary>
    [Serializable]
    public class ScoresData
    {
        public ScoresData()
        {
            ModeScores = new List<Dictionary<VehicleType, LevelScoreData>>();
        }

        public List<Dictionary<VehicleType, LevelScoreData>> ModeScores { get; set; }
    }
}
