/*
 * Represents one node of a level's traffic path. It registers with TrafficManager once that
 * singleton exists. It loads and saves its index, group, path shape and curve through the
 * inherited elementParameters dictionary. It describes the segment from itself to NextTrafficPoint
 * as either a straight line or a cubic Bezier. GetPathPoint evaluates that segment at t,
 * GetPathPoints samples it evenly, and InitPointParameters stores the sampled length in
 * PathLength. Point type, spawning mode and vehicle type are exchanged separately through
 * SetLevelParameters and GetLevelParameters.
 */
using System.Collections.Generic;
using ParkingGame.Levels;
using UnityEngine;

namespace ParkingGame.Traffic
{
    public class TrafficPoint : NestedLevelElement
    {
        /// <summary>
        /// Stays -1 until LoadCoreParameters reads "index".
        /// </summary>
        public int              index     = -1;
        public int              group;
        public PathType         pathType;
        /// <summary>
        /// Keeps this default when the loaded data has no "handlesLock" entry.
        /// </summary>
        public HandlesLock      handlesLock = HandlesLock.RecommendedPosition;
        public VehicleSpawningMode vehicleSpawningMode;
        public TrafficVehicleType  trafficVehicleType;
        /// <summary>
        /// p1 is an offset from this point's Center and p2 an offset from the next point's Center;
        /// GetPathPoint uses both as Bezier control points.
        /// </summary>
        public CurveData              curveData;
        public bool                   symetricCurve;
        public string                 elementGuid;
        public TrafficPoint           trafficPointNext;
        public TrafficPoint           trafficPointPrevious;
        public TrafficPointType       pointType;

        public string ElementGUID { get { return elementGuid; } private set { elementGuid = value; } }
        public int Index { get { return index; } set { index = value; } }
        public int Group { get { return group; } set { group = value; } }
        public PathType Path { get { return pathType; } set { pathType = value; } }
        public CurveData Curve { get { return curveData; } set { curveData = value; } }
        public TrafficPoint NextTrafficPoint { get { return trafficPointNext; } set { trafficPointNext = value; } }
        public TrafficPoint PreviousTrafficPoint { get { return trafficPointPrevious; } set { trafficPointPrevious = value; } }
        public Vector3 Center { get { return transform.position; } }
        public VehicleSpawningMode SpawningMode { get { return vehicleSpawningMode; } }
        public TrafficVehicleType TrafficVehicleType { get { return trafficVehicleType; } }
        public TrafficPointType PointType { get { return pointType; } }

        public float PathLength { get; set; }
        public TrafficGroup TrafficGroup { get; set; }

        /// <summary>
        /// Registration is deferred through InstanceLoaded when the manager is not yet present, so
        /// creation order between points and manager does not matter.
        /// </summary>
        private void Start()
        {
            if (TrafficManager.Instance == null)
            {
                TrafficManager.InstanceLoaded += Init;
            }
            else
            {
                Init();
            }
        }

        protected override void OnDestroy()
        {
            if (TrafficManager.Instance)
            {
                TrafficManager.Instance.RemovePoint(this);
            }
            // Unsubscribing here covers a point destroyed before the manager loaded, so Init never
            // runs on a destroyed object.
            TrafficManager.InstanceLoaded -= Init;
            base.OnDestroy();
        }

        private void Init()
        {
            // Init removes itself first, so one InstanceLoaded event registers the point once.
            TrafficManager.InstanceLoaded -= Init;
            TrafficManager.Instance.RegisterPoint(this);
        }

        protected override void ElementParametersLoaded()
        {
            base.ElementParametersLoaded();
            LoadCoreParameters();
        }

        public void SetLevelParameters(Dictionary<object, object> elementParameters)
        {
            if (elementParameters == null)
                return;

            object parameterValue;
            // An explicit "pointType" wins; "isSpawnPoint" is read only when it is absent. A false
            // isSpawnPoint leaves pointType unchanged.
            if (elementParameters.TryGetValue("pointType", out parameterValue))
            {
                pointType = (TrafficPointType) parameterValue;
            }
            else if (elementParameters.TryGetValue("isSpawnPoint", out parameterValue))
            {
                bool isSpawnPoint = (bool) parameterValue;
                
                if (isSpawnPoint)
                    pointType = TrafficPointType.OptionalSpawnPoint;
            }

            if (elementParameters.TryGetValue("vehicleSpawningMode", out parameterValue))
            {
                vehicleSpawningMode = (VehicleSpawningMode) parameterValue;
            }

            if (elementParameters.TryGetValue("trafficVehicleType", out parameterValue))
            {
                trafficVehicleType = (TrafficVehicleType) parameterValue;
            }
        }

        /// <summary>
        /// The first five keys are read with the indexer, so a missing one throws
        /// KeyNotFoundException; "handlesLock" and "GUID" are optional and leave the current values
        /// when absent.
        /// </summary>
        private void LoadCoreParameters()
        {
            Index       = (int)elementParameters["index"];
            Group       = (int)elementParameters["group"];
            Path        = (PathType) elementParameters["path"];
            // Curve must already be non-null, because its existing object is filled in rather than
            // replaced.
            Curve.SetFromSerializable((float[][])elementParameters["curveData"]);
            symetricCurve = (bool)elementParameters["symetricCurve"];

            object obj;
            if (elementParameters.TryGetValue("handlesLock", out obj))
                handlesLock = (HandlesLock) obj;
            if (elementParameters.TryGetValue("GUID", out obj))
                ElementGUID = (string)obj;
        }

        protected override void ElementParametersSaving()
        {
            base.ElementParametersSaving();
            SaveCoreParameters();
        }

        private void SaveCoreParameters()
        {
            // The dictionary is created lazily, so saving works even when nothing was loaded
            // before.
            if (elementParameters == null)
                elementParameters = new Dictionary<object, object>();

            elementParameters["index"] = Index;
            elementParameters["group"] = Group;
            elementParameters["path"]  = Path;
            elementParameters["curveData"] = Curve.GetSerializable();
            elementParameters["symetricCurve"] = symetricCurve;
            elementParameters["GUID"] = ElementGUID;
            elementParameters["handlesLock"] = handlesLock;
        }

        public Dictionary<object, object> GetLevelParameters()
        {
            // Each call builds a new dictionary, so callers can change it without affecting this
            // point.
            return new Dictionary<object, object>
            {
                {"pointType", pointType},
                {"vehicleSpawningMode", vehicleSpawningMode},
                {"trafficVehicleType", trafficVehicleType}
            };
        }

        public void InitPointParameters()
        {
            PathLength = SetLength();
        }

        /// <summary>
        /// With no next point the segment has no length. For a curve the length is approximated by
        /// summing chords: interval 0.033 gives (int)30.3 + 1 = 31 samples and 30 chords. For a
        /// line the exact distance is returned.
        /// </summary>
        private float SetLength()
        {
            if (NextTrafficPoint == null)
                return 0f;

            if (Path == PathType.Curve)
            {
                float length = 0;
                Vector3[] points = GetPathPoints(0.033f);
                for (int i = 0; i < points.Length - 1; i++)
                {
                    length += Vector3.Distance(points[i], points[i + 1]);
                }
                return length;
            }
            return Vector3.Distance(Center, NextTrafficPoint.Center);
        }

        public Vector3[] GetPathPoints()
        {
            switch (Path)
            {
                case PathType.Line:
                    return GetPathPoints(1f);
                case PathType.Curve:
                    return GetPathPoints(0.05f);
                default:
                    return GetPathPoints(1f);
            }
        }

        public Vector3[] GetPathPoints(float interval)
        {
            // The sample count comes from truncating 1/interval. With interval 1 this gives 2
            // points, t = 0 and t = 1. Dividing by len makes the last sample land exactly at t =
            // 1, so the next point's Center is always included.
            int totalPoints = (int)(1 / interval) + 1;
            Vector3[] points = new Vector3[totalPoints];
            float len = totalPoints - 1;
            for (int I = 0; I < points.Length; I++)
            {
                points[I] = GetPathPoint(I / len);
            }
            return points;
        }

        /// <summary>
        /// t runs from 0 at this point's Center to 1 at the next point's Center. Without a next
        /// point, every t collapses to Center.
        /// </summary>
        public Vector3 GetPathPoint(float t)
        {
            if (NextTrafficPoint == null)
            {
                return Center;
            }
            switch (Path)
            {
                case PathType.Line:
                    return Lines.StraightLine(Center, NextTrafficPoint.Center, t);
                case PathType.Curve:
                    // Cubic Bezier from this Center to the next Center; Curve.p1 and Curve.p2 are
                    // added as offsets to produce the two control points.
                    return Lines.CalculateBezierPoint(Center, Center + Curve.p1, NextTrafficPoint.Center + Curve.p2, NextTrafficPoint.Center, t);
                default:
                    return Lines.StraightLine(Center, NextTrafficPoint.Center, t);
            }
        }

        public enum PathType
        {
            Line, Curve
        }

        /// <summary>
        /// SetLevelParameters maps an "isSpawnPoint" value of true to OptionalSpawnPoint.
        /// </summary>
        public enum TrafficPointType
        {
            RegularPoint, OptionalSpawnPoint, CertainSpawnPoint
        }
    }
}
