using System;
using System.Collections.Generic;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using UnityEngine;

namespace ParkingGame.Traffic
{
    /// <summary>
    /// The level's traffic, a level element whose nested elements are the traffic points and
    /// crossroads. The points register on Start; the manager links the points of each group by index
    /// into a chain, puts a car on each spawn point, casts the cars' rays each physics step, starts
    /// the triggered groups when the player drives off, and sends a car that finished its chain back
    /// to its spawn point. Instance is null when the level has no traffic.
    /// </summary>
    public class TrafficManager : LevelElement
    {
        public static TrafficManager Instance { get; private set; }

        /// <summary>
        /// Raised when a TrafficManager wakes, for the points that woke before it.
        /// </summary>
        public static event Action InstanceLoaded;

        /// <summary>
        /// Raised with a group's ID when the cars of that group may start.
        /// </summary>
        public event Action<int> GroupTriggered;

        /// <summary>
        /// Cars follow the height of their path (a level on slopes), not only its plan.
        /// </summary>
        public bool enable3d;

        /// <summary>
        /// Resources folder of the traffic cars, one prefab per TrafficVehicleType.
        /// </summary>
        public string vehiclesPath = "TrafficVehicles/";

        public List<TrafficGroup> groups = new List<TrafficGroup>();

        private readonly List<TrafficPoint> points = new List<TrafficPoint>();
        private readonly List<TrafficVehicle> vehicles = new List<TrafficVehicle>();
        private readonly Dictionary<TrafficVehicle, TrafficPoint> spawnPoints = new Dictionary<TrafficVehicle, TrafficPoint>();
        /// <summary>
        /// The level parameters of the points (TrafficPoint.SetLevelParameters) by point GUID.
        /// </summary>
        private readonly Dictionary<string, Dictionary<object, object>> pointParameters = new Dictionary<string, Dictionary<object, object>>();
        private bool pointsChanged;
        private bool spawned;

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
            if (InstanceLoaded != null)
                InstanceLoaded();
        }

        void Start()
        {
            if (GameManager.Instance != null)
                GameManager.Instance.GameStarted += HandleGameStarted;
        }

        protected override void OnDestroy()
        {
            if (GameManager.Instance != null)
                GameManager.Instance.GameStarted -= HandleGameStarted;
            if (Instance == this)
                Instance = null;
            base.OnDestroy();
        }

        /// <summary>
        /// "groups": group ID to {groupType, respawnMode}; "points": point GUID to its level
        /// parameters; "enable3d".
        /// </summary>
        protected override void ElementParametersLoaded()
        {
            base.ElementParametersLoaded();
            if (elementParameters == null)
                return;

            object value;
            if (elementParameters.TryGetValue("enable3d", out value))
                enable3d = (bool)value;
            if (elementParameters.TryGetValue("groups", out value))
            {
                foreach (KeyValuePair<string, object> group in (Dictionary<string, object>)value)
                {
                    Dictionary<string, object> settings = (Dictionary<string, object>)group.Value;
                    groups.Add(new TrafficGroup
                    {
                        groupID = int.Parse(group.Key),
                        groupType = (TrafficGroup.TrafficGroupType)settings["groupType"],
                        respawnMode = (TrafficGroup.RespawnMode)settings["respawnMode"]
                    });
                }
            }
            if (elementParameters.TryGetValue("points", out value))
            {
                foreach (KeyValuePair<string, object> point in (Dictionary<string, object>)value)
                {
                    Dictionary<object, object> parameters = new Dictionary<object, object>();
                    foreach (KeyValuePair<string, object> parameter in (Dictionary<string, object>)point.Value)
                        parameters[parameter.Key] = parameter.Value;
                    pointParameters[point.Key] = parameters;
                }
            }
        }

        public void RegisterPoint(TrafficPoint point)
        {
            if (points.Contains(point))
                return;
            points.Add(point);
            Dictionary<object, object> parameters;
            if (point.ElementGUID != null && pointParameters.TryGetValue(point.ElementGUID, out parameters))
                point.SetLevelParameters(parameters);
            pointsChanged = true;
        }

        public void RemovePoint(TrafficPoint point)
        {
            pointsChanged |= points.Remove(point);
        }

        void FixedUpdate()
        {
            if (pointsChanged)
            {
                pointsChanged = false;
                LinkPoints();
                if (!spawned)
                {
                    spawned = true;
                    SpawnVehicles();
                }
            }

            foreach (TrafficVehicle vehicle in vehicles)
            {
                if (vehicle != null && vehicle.isActiveAndEnabled)
                    vehicle.UpdateRay();
            }
        }

        /// <summary>
        /// Each group's points in index order make one chain; each point gets its group's settings
        /// and its path length.
        /// </summary>
        private void LinkPoints()
        {
            points.Sort((a, b) => a.Group != b.Group ? a.Group.CompareTo(b.Group) : a.Index.CompareTo(b.Index));
            for (int i = 0; i < points.Count; i++)
            {
                TrafficPoint point = points[i];
                point.PreviousTrafficPoint = i > 0 && points[i - 1].Group == point.Group ? points[i - 1] : null;
                point.NextTrafficPoint = i + 1 < points.Count && points[i + 1].Group == point.Group ? points[i + 1] : null;
                point.TrafficGroup = GetGroup(point.Group);
            }
            foreach (TrafficPoint point in points)
            {
                point.InitPointParameters();
            }
        }

        private TrafficGroup GetGroup(int groupID)
        {
            TrafficGroup group = groups.Find(g => g.groupID == groupID);
            if (group == null)
            {
                group = new TrafficGroup { groupID = groupID };
                groups.Add(group);
            }
            return group;
        }

        /// <summary>
        /// A certain spawn point always gets a car; an optional one only on a device faster than
        /// Medium_Slow.
        /// </summary>
        private void SpawnVehicles()
        {
            bool slowDevice = Performance.DevicePerformance.Instance.ClassSlowerEqual(Performance.DevicePerformanceClass.Medium_Slow);
            foreach (TrafficPoint point in points)
            {
                // A point with no chain has nowhere to drive.
                if (point.NextTrafficPoint == null && point.PreviousTrafficPoint == null)
                    continue;
                if (point.PointType == TrafficPoint.TrafficPointType.CertainSpawnPoint
                    || point.PointType == TrafficPoint.TrafficPointType.OptionalSpawnPoint && !slowDevice)
                {
                    SpawnVehicle(point);
                }
            }
        }

        private void SpawnVehicle(TrafficPoint point)
        {
            TrafficVehicleType type = point.TrafficVehicleType;
            if (point.SpawningMode == VehicleSpawningMode.Random)
                type = (TrafficVehicleType)UnityEngine.Random.Range(0, Enum.GetValues(typeof(TrafficVehicleType)).Length);

            // The car wakes facing world forward, as its ray origins expect.
            GameObject vehicleObject = (GameObject)Instantiate(Resources.Load(vehiclesPath + type), point.Center, Quaternion.identity);
            vehicleObject.transform.SetParent(transform, true);
            TrafficVehicle vehicle = vehicleObject.GetComponentInChildren<TrafficVehicle>();
            if (vehicle == null)
            {
                Debug.LogError("TrafficManager: the " + type + " traffic car has no TrafficVehicle component");
                Destroy(vehicleObject);
                return;
            }

            vehicles.Add(vehicle);
            spawnPoints[vehicle] = point;
            vehicle.PathFinished += HandleVehiclePathFinished;
            PlaceVehicle(vehicle);
        }

        /// <summary>
        /// A spawn point at the end of its chain sends its car back along the chain.
        /// </summary>
        private void PlaceVehicle(TrafficVehicle vehicle)
        {
            TrafficPoint point = spawnPoints[vehicle];
            vehicle.InitVehicle(point.NextTrafficPoint == null ? DrivingDirection.Inversed : DrivingDirection.Ordered, point);
        }

        private void HandleVehiclePathFinished(TrafficVehicle vehicle, TrafficPoint point)
        {
            if (point.TrafficGroup.respawnMode == TrafficGroup.RespawnMode.Respawn)
                PlaceVehicle(vehicle);
        }

        private void HandleGameStarted()
        {
            foreach (TrafficGroup group in groups)
            {
                if (group.groupType == TrafficGroup.TrafficGroupType.TriggeredStart && GroupTriggered != null)
                    GroupTriggered(group.groupID);
            }
        }

        /// <summary>
        /// At a restart every car starts again from its spawn point.
        /// </summary>
        public override void ResetObjectState()
        {
            base.ResetObjectState();
            foreach (TrafficVehicle vehicle in vehicles)
            {
                if (vehicle != null)
                    PlaceVehicle(vehicle);
            }
        }
    }
}
