/*
 * Holds the timing options a GameConfig carries, with numeric defaults set at construction.
 */
namespace ParkingGame.GameConfiguration
{
    public class TimeSettings
    {
        public TimeSettings()
        {
            // The two enum settings stay at their zero value unless assigned.
            TimeLimitMultiplier = 3;
            ContinueTimeIncrease = 10;
        }

        public TimeoutBehaviour TimeoutBehaviour
        {
            get;
            set;
        }
        public TimeFlow TimeFlow
        {
            get;
            set;
        }
        public float TimeLimitMultiplier
        {
            get;
            set;
        }
        public float ContinueTimeIncrease
        {
            get;
            set;
        }
    }
}
