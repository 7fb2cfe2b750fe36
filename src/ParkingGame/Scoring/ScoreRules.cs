using System;
using System.Collections.Generic;

namespace ParkingGame.Scoring
{
    /// <summary>
    /// How the saved scores of all vehicle types map to the scores of one vehicle: each vehicle has
    /// its own scores, and a level unlocked for one vehicle is unlocked for all of them.
    /// </summary>
    public static class ScoreRules
    {
        /// <summary>
        /// One entry per level; a level the vehicle has no entry for is locked and unplayed.
        /// </summary>
        public static List<LevelScoreData> ExtractScores(VehicleType vehicleType, ScoresData scoresData)
        {
            List<LevelScoreData> scores = new List<LevelScoreData>();
            foreach (Dictionary<VehicleType, LevelScoreData> levelScores in scoresData.ModeScores)
            {
                LevelScoreData data;
                scores.Add(levelScores.TryGetValue(vehicleType, out data) && data != null ? data : new LevelScoreData());
            }
            return scores;
        }

        public static void ApplyScores(VehicleType vehicleType, List<LevelScoreData> scoreList, ref ScoresData scoresData)
        {
            for (int i = 0; i < scoreList.Count; i++)
            {
                if (i >= scoresData.ModeScores.Count)
                {
                    scoresData.ModeScores.Add(new Dictionary<VehicleType, LevelScoreData>());
                }
                scoresData.ModeScores[i][vehicleType] = scoreList[i];
            }
        }

        public static VehicleType[] GetVehiclesForLevelUnlock(VehicleType vehicleType)
        {
            List<VehicleType> vehicles = new List<VehicleType>();
            foreach (VehicleType vehicle in Enum.GetValues(typeof(VehicleType)))
            {
                if (vehicle != VehicleType.NotSet)
                {
                    vehicles.Add(vehicle);
                }
            }
            return vehicles.ToArray();
        }
    }
}
