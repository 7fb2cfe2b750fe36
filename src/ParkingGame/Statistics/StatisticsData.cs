using System;

namespace ParkingGame.Statistics
{
    /// <summary>
    /// The player's statistics as saved between sessions.
    /// </summary>
    [Serializable]
    public class StatisticsData
    {
    }
}
