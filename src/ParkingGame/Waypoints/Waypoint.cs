using ParkingGame.Gameplay;
using ParkingGame.Levels;
using UnityEngine;

namespace ParkingGame.Waypoints
{
    /// <summary>
    /// A point of the level's route. The vehicle takes the waypoints in the order they woke in: only
    /// the active one (WaypointManager.ActiveWaypoint) answers when the vehicle drives into it while
    /// the level is played. A visited waypoint shows it (WaypointColorChange) until the level restarts.
    /// </summary>
    public class Waypoint : LevelElement
    {
        public bool Visited { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            WaypointManager.Instance.RegisterWaypoint(this);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (GameManager.Instance != null && GameManager.Instance.IsGameStarted && !GameManager.Instance.IsPaused
                && other.gameObject.layer == LayerMask.NameToLayer("Vehicle")
                && WaypointManager.Instance.ActiveWaypoint == this)
            {
                VehicleEntered();
            }
        }

        /// <summary>
        /// The vehicle reached the waypoint: it is visited and the next one is active.
        /// </summary>
        protected virtual void VehicleEntered()
        {
            Visit();
        }

        protected void Visit()
        {
            Visited = true;
            WaypointColorChange colorChange = GetComponentInChildren<WaypointColorChange>();
            if (colorChange != null)
            {
                colorChange.ChangeMaterial();
            }
        }

        public override void ResetObjectState()
        {
            base.ResetObjectState();
            Visited = false;
        }
    }
}
