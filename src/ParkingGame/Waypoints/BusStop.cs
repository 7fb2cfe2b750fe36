using ParkingGame.Gameplay;
using ParkingGame.Scoring;

namespace ParkingGame.Waypoints
{
    /// <summary>
    /// A stop of the bus's route. The bus that reaches the active stop is on time or late by the time
    /// the stop before it set (the first stop has none), and ComfortPoints plays the bus stop cut
    /// scene: the next stop becomes active, and its time starts when the cut scene is over.
    /// </summary>
    public class BusStop : Waypoint
    {
        /// <summary>
        /// Seconds the bus has to reach the next stop once it leaves this one.
        /// </summary>
        public float targetTime = 60f;

        /// <summary>
        /// The run's time by which the bus is due here; zero while no stop has set it.
        /// </summary>
        private float dueTime;

        protected override void VehicleEntered()
        {
            ComfortPoints comfortPoints = ComfortPoints.Instance;
            if (dueTime > 0f)
            {
                float late = GameManager.Instance.ElapsedTime - dueTime;
                if (late > 0f)
                {
                    comfortPoints.DecreasePoints(ComfortPoints.ComfortPointsType.Waypoint, late);
                }
                else
                {
                    comfortPoints.IncreasePoints(ComfortPoints.ComfortPointsType.Waypoint);
                }
            }

            // A bus late to the point of failing the run has no stop left to make.
            if (GameManager.Instance.IsGameStarted)
            {
                comfortPoints.StartBussStopCutscene();
            }
        }

        /// <summary>
        /// The bus leaves this stop: it is visited and the next stop is the active waypoint.
        /// </summary>
        public void ActivateNextBusStop()
        {
            Visit();
        }

        /// <summary>
        /// The next stop's time starts now: the bus is due there targetTime seconds from now.
        /// </summary>
        public void ResetTargeTime()
        {
            ComfortPoints.Instance.NextBusStopTime = GameManager.Instance.ElapsedTime + targetTime;
            BusStop nextStop = WaypointManager.Instance.ActiveWaypoint as BusStop;
            if (nextStop != null)
            {
                nextStop.dueTime = ComfortPoints.Instance.NextBusStopTime;
            }
        }

        public override void ResetObjectState()
        {
            base.ResetObjectState();
            dueTime = 0f;
        }
    }
}
