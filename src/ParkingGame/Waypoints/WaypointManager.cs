using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame.Waypoints
{
    /// <summary>
    /// Keeps the level's waypoints in the order they woke in. The active waypoint is the first one not
    /// visited yet; when none is left the route is done.
    /// </summary>
    public class WaypointManager : MonoBehaviour
    {
        private static WaypointManager instance;

        /// <summary>
        /// The scene's WaypointManager; one is made in the scene when there is none.
        /// </summary>
        public static WaypointManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<WaypointManager>();
                    if (instance == null)
                    {
                        instance = new GameObject("WaypointManager").AddComponent<WaypointManager>();
                    }
                }
                return instance;
            }
        }

        private readonly List<Waypoint> waypoints = new List<Waypoint>();

        /// <summary>
        /// The waypoint the vehicle heads for, or null when all are visited.
        /// </summary>
        public Waypoint ActiveWaypoint
        {
            get
            {
                foreach (Waypoint waypoint in waypoints)
                {
                    // Waypoints of a level loaded in place of this one are gone.
                    if (waypoint != null && !waypoint.Visited)
                    {
                        return waypoint;
                    }
                }
                return null;
            }
        }

        public bool VisitedAll
        {
            get { return ActiveWaypoint == null; }
        }

        public void RegisterWaypoint(Waypoint waypoint)
        {
            waypoints.RemoveAll(registered => registered == null);
            waypoints.Add(waypoint);
        }
    }
}
