/*
 * Holds the key string for the level unlock interval setting.
 */
namespace ParkingGame.GameConfiguration
{
    public static class SimpleConfigurationParameters
    {
        public static readonly string LevelUnlockInterval = "levelUnlockInterval";
    }
}
