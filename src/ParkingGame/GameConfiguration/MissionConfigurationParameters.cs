/*
 * String keys naming the mission description, distance and reward settings.
 */
namespace ParkingGame.GameConfiguration
{
    public static class MissionConfigurationParameters
    {
        public static readonly string Description = "description";
        public static readonly string Distance = "distance";
        public static readonly string Reward = "reward";
    }
}
