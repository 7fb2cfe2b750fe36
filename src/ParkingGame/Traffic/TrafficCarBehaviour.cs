/*
 * Drives one AI traffic car along a chain of TrafficPoint paths, steering toward two moving
 * waypoints: index 0 is reached at 2 units and sets steering, and index 1 is reached at 12 units
 * and sets cornering, pitch and ray aim. Each waypoint is a 0..1 parameter on its current point's
 * path, advanced by GetNextWaypoint. FixedUpdate turns the waypoint angles and several flags into
 * a throttle (_vertical) and a steering value (_horizontal), and Update applies them to the
 * transform. The flags are braking, slowCarAhead, crossroadStop and onCrossroad, and the
 * externally called UpdateRay sets them through raycasts. InitVehicle must run before the car
 * moves, because it allocates the arrays every other step reads. A collision with another car sets
 * crashed, which halts all movement and starts the hazard lights.
 */
using ParkingGame.Gameplay;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame.Traffic
{
    public class TrafficCarBehaviour : TrafficVehicle
    {
        #region Settings
        ///<summary>
        ///колличество анализируемых waypoint'ов
        ///</summary>
        public const int ANALIZED_POINTS_COUNT = 2;
        /// <summary>
        /// Blend in CheckRay between the car's forward and the direction to the far waypoint: 0
        /// aims the ray straight ahead, 1 aims it fully at the waypoint.
        /// </summary>
        public float rayAngleFactor = 0.5f;
        public float maxSpeed = 10;
        public float cornersSpeed = 5;
        /// <summary>
        /// Amount added to the normalized throttle on each FixedUpdate step. At 0.0066, going from
        /// 0 to full throttle takes about 152 steps.
        /// </summary>
        public float carAcceleration = 0.0066f;
        /// <summary>
        /// Scales both the pitch and roll tilt applied to the model in UpdateSuspensionRotation.
        /// </summary>
        public float suspensionSoftnes = 1;
        public Transform modelTransform;
        /// <summary>
        /// Normalized throttle: currentTranslateSpeed is this value times maxSpeed. Braking lerps
        /// it toward 0 and acceleration adds carAcceleration.
        /// </summary>
        float _vertical;
        /// <summary>
        /// Steering value, lerped toward a target clamped to -1..1. It drives yaw, the wheel angle,
        /// roll and the ray length.
        /// </summary>
        float _horizontal;
        public Transform[] allWheelsTransform;
        DrivingDirection carDirection;
        public Renderer blinkerR, blinkerL, stopLight;
        public bool crossroadStop;
        public bool isVisible;
        public bool crashed;
        public bool DEBUG;
        Material blinkerMaterialR, blinkerMaterialL;
        Material myTailLampsMaterial;
        RaycastHit[] raycast;
        RaycastHit raycastHit;
        float maxBrakeForce = 3;
        float acceleration;
        /// <summary>
        /// Distance from waypointCalculationPosition at which each waypoint counts as reached: 2
        /// for the near waypoint and 12 for the far one.
        /// </summary>
        public float[] waypointDistanceTrigger = { 2, 12 };
        /// <summary>
        /// The TrafficPoint whose path each waypoint currently lies on. The two entries can point
        /// to different TrafficPoints while the far waypoint runs ahead.
        /// </summary>
        public TrafficPoint[] analizedTrafficPoint = new TrafficPoint[ANALIZED_POINTS_COUNT];
        List<TrafficCrossroadCollider> currentCrossList;
        TrafficCarBehaviour carInFrontOfMe;
        TrafficCarBehaviour oldCarInFrontOfMe;
        /// <summary>
        /// World positions of the two waypoints, refreshed whenever GetNextWaypoint advances them.
        /// </summary>
        public Vector3[] waypointPosition;
        Vector3[] rayDeltaPositions;
        Vector3[] rayPositions;
        Vector3 waypointCalculationDeltaPosition;
        /// <summary>
        /// World point 2 units behind the car's origin. All waypoint distances and steering angles
        /// are measured from here, not from the origin.
        /// </summary>
        public Vector3 waypointCalculationPosition;
        Vector3 rotationPointDeltaPosition;
        /// <summary>
        /// Pivot for yaw in UpdateTransformRotation. It is derived from the negated local offset of
        /// the model, so the car turns around a point placed opposite the model's offset.
        /// </summary>
        Vector3 rotationPoint;
        /// <summary>
        /// Current parameter along each waypoint's path. It rises from 0 to 1 when driving Ordered
        /// and falls from 1 to 0 when driving Inversed.
        /// </summary>
        public float[] waypointPathPointFactor;
        /// <summary>
        /// Parameter step per advance, equal to nextPointFactorStep divided by the path length. For
        /// example, a 13.3-unit path gets a step of 0.1.
        /// </summary>
        public float[] nextPointFactor;
        float nextPointFactorStep = 1.33f;
        float[] deltaAngle;
        /// <summary>
        /// Earliest time the brake lamp may switch off, pushed 0.5 s ahead on every "on" request.
        /// </summary>
        float allowTailLampsOffTime;
        public float steeringLerpFactor = 0.264f;
        public float maxTurnSpeedFactor = 0.5f;
        float slowerCarCurrentTranslateSpeed;
        Transform trans;
        Rigidbody rigid;
        Vector3 targetModelRotVec;
        float maxWheelAngle = 60;
        Vector3 vUp = Vector3.up;
        Vector3 vZero = Vector3.zero;
        Vector3 trans_forward;
        Vector3 trans_position;
        [Range(0, 2)]
        public float raycastHeight = 1.5f;
        Vector3 rayDirection;
        public float defaultRayLength = 12;
        float rayLength;
        int trafficLayerId, playerCarLayerId, crossroadLayerId;
        int rayPositionIndex;
        bool slowPerformance;
        /// <summary>
        /// Smallest distance to each waypoint seen so far. If a new measurement exceeds it, the car
        /// has passed the waypoint and it advances.
        /// </summary>
        float[] maxDistance;
        public float[] currentDistance;
        /// <summary>
        /// Backed by wheelBraking, so the lamp state and that member always match.
        /// </summary>
        bool brakeLampsOn { get { return wheelBraking; } set { wheelBraking = value; } }
        /// <summary>
        /// Time after which Update clears braking. Each new brake trigger pushes it later.
        /// </summary>
        float disableBrakingTime;
        float minBrakingDuration = 0.5f;
        float currentCarBrakeFactor;
        float crossroadBrakeForce;
        float moveDot;
        /// <summary>
        /// True for one second after a deadlock is resolved. During that time CheckRay ignores the
        /// same car still ahead, so this car can pull away.
        /// </summary>
        bool forceGo;
        bool onCrossroad;
        bool braking;
        bool slowCarAhead;
        bool triggered;
        public bool dontMove;
        float targetWheelRotationAngle;
        Collider[] allColliders;
        /// <summary>
        /// Group of the spawn point, matched against GroupTriggered events to release a car waiting
        /// at a triggered start.
        /// </summary>
        int myGroupID;
        float prevTranslateSpeed;
        float prevVelocity;
        float velocity;
        #endregion

        public float currentTranslateSpeed;
        public override Transform Model => modelTransform;
        public override bool Crashed => crashed;
        public override float CurrentVelocity => currentTranslateSpeed;

        /// <summary>
        /// SmoothDamp velocity state for the height correction. It must persist between frames, so
        /// it is a field.
        /// </summary>
        Vector3 _velocityPosition;
        float _velocityAngle;

        /// <summary>
        /// Only deactivates the car while it is flagged invisible; a visible car stays active.
        /// </summary>
        public void DisableObject()
        {
            if (!isVisible)
            {
                gameObject.SetActive(false);
            }
        }

        #region Monobehaviour
        /// <summary>
        /// Caches components and layers, then builds the three ray origins.
        /// CalculateCollidersBounds must run first, because the origins are built from
        /// colliderScale and colliderCenter.
        /// </summary>
        void Awake()
        {
            trans = transform;
            rigid = GetComponent<Rigidbody>();
            trafficLayerId = LayerMask.NameToLayer("TrafficCar");
            playerCarLayerId = LayerMask.NameToLayer("Vehicle");
            crossroadLayerId = LayerMask.NameToLayer("Crossroad");

            allColliders = GetComponentsInChildren<Collider>();
            CalculateCollidersBounds();

            rayPositions = new Vector3[3];
            rayDeltaPositions = new Vector3[3];
            // The three origins sit at the front of the bounds: near the right edge, at the
            // centre, and near the left edge, all at raycastHeight. CheckRay uses one per call.
            rayDeltaPositions[0] = new Vector3((colliderScale.x / 2) - rayPositionsCorrection - 0.1f, raycastHeight, colliderCenter.z + 0.1f);
            rayDeltaPositions[1] = new Vector3(0, raycastHeight, colliderCenter.z + 0.1f);
            rayDeltaPositions[2] = new Vector3((-colliderScale.x / 2) + rayPositionsCorrection + 0.1f, raycastHeight, colliderCenter.z + 0.1f);

            // Puts the measuring point 2 units behind the origin along local z.
            waypointCalculationDeltaPosition = new Vector3(0, 0, -2);
            rotationPointDeltaPosition = -modelTransform.localPosition;

            // On slower device classes, slowPerformance turns off the model tilt in Update. Wheel
            // rotation still runs.
            if (Performance.DevicePerformance.Instance.ClassSlowerEqual(Performance.DevicePerformanceClass.Medium_Slow))
            {
                slowPerformance = true;
            }
            else
            {
                slowPerformance = false;
            }
        }
        #endregion

        /// <summary>
        /// Removes the group handler. Removing a delegate that was never added does nothing in C#,
        /// so this is harmless for cars that never subscribed.
        /// </summary>
        private void OnDisable()
        {
            if (TrafficManager.Instance != null)
                TrafficManager.Instance.GroupTriggered -= GroupTriggered;
        }

        /// <summary>
        /// Decides whether the car turns right, turns left or goes straight at a crossroad. It
        /// takes a reference point on the path beyond the current one; if that point is closer than
        /// 33 units, a further point is used instead. The angle between the line to that point and
        /// the line from the centre ray to the far waypoint picks the result. Angles from 10 to 170
        /// degrees give right, -10 to -170 give left, and anything else gives forwards. For
        /// example, 45 gives right, 5 gives forwards, and 175 also gives forwards.
        /// </summary>
        TrafficCrossroad.DirectionOnCrossroad CheckDirectionOnCrossroad()
        {
            bool secondPoint = false;
            Vector3 pos;
            switch (carDirection)
            {
                case DrivingDirection.Inversed:
                    pos = analizedTrafficPoint[0].GetPathPoint(0);
                    if (Vector3.Distance(trans_position, pos) < 33)
                    {
                        secondPoint = true;
                        pos = analizedTrafficPoint[0].PreviousTrafficPoint.GetPathPoint(0);
                    }
                    if (DEBUG) Debug.Log("_ " + (Vector3.Distance(trans_position, pos)) + ", fix = " + secondPoint + ", " + name + ", curr = " + analizedTrafficPoint[0].Group + ":" + analizedTrafficPoint[0].Index + ", prev = " + analizedTrafficPoint[0].PreviousTrafficPoint.Group + ":" + analizedTrafficPoint[0].PreviousTrafficPoint.Index);
                    break;
                default:
                    pos = analizedTrafficPoint[0].NextTrafficPoint.GetPathPoint(0);
                    if (Vector3.Distance(trans_position, pos) < 33)
                    {
                        secondPoint = true;
                        pos = analizedTrafficPoint[0].NextTrafficPoint.GetPathPoint(1);
                    }
                    if (DEBUG) Debug.Log("_ " + (Vector3.Distance(trans_position, pos)) + ", second point = " + secondPoint + ", " + name + ", curr = " + analizedTrafficPoint[0].Group + ":" + analizedTrafficPoint[0].Index + ", next = " + analizedTrafficPoint[0].NextTrafficPoint.Group + ":" + analizedTrafficPoint[0].NextTrafficPoint.Index);
                    break;
            }

            Vector3 wayPointDirection = waypointPosition[1] - rayPositions[1];
            float angle = GetDeltaAngle(pos.x - waypointCalculationPosition.x, pos.z - waypointCalculationPosition.z, wayPointDirection.x, wayPointDirection.z);

            float threshHold = 10;
            if (angle > threshHold && angle < 180 - threshHold)
            {
                return TrafficCrossroad.DirectionOnCrossroad.right;
            }
            if (angle < -threshHold && angle > -(180 - threshHold))
            {
                return TrafficCrossroad.DirectionOnCrossroad.left;
            }
            return TrafficCrossroad.DirectionOnCrossroad.forwards;
        }

        /// <summary>
        /// Flashes one blinker: 0.2 s on, 0.33 s off. The do-while flashes at least once and then
        /// repeats while the car is stopping for or crossing a crossroad. A forwards direction
        /// matches neither branch, so it ends at once.
        /// </summary>
        IEnumerator StartBlink(TrafficCrossroad.DirectionOnCrossroad dir)
        {
            if (blinkerR == null || blinkerL == null)
                yield break;

            if (dir == TrafficCrossroad.DirectionOnCrossroad.right)
            {
                do
                {
                    blinkerR.enabled = true;
                    yield return new WaitForSeconds(0.2f);
                    blinkerR.enabled = false;
                    yield return new WaitForSeconds(0.33f);
                }
                while (onCrossroad || crossroadStop);
            }
            else if (dir == TrafficCrossroad.DirectionOnCrossroad.left)
            {
                do
                {
                    blinkerL.enabled = true;
                    yield return new WaitForSeconds(0.2f);
                    blinkerL.enabled = false;
                    yield return new WaitForSeconds(0.33f);
                }
                while (onCrossroad || crossroadStop);
            }
        }

        /// <summary>
        /// Flashes both blinkers until crashed is cleared, which happens in InitVehicle. It then
        /// makes the rigidbody kinematic again so the car stops simulating physics.
        /// </summary>
        IEnumerator StartWarningBlink()
        {
            if (blinkerR == null || blinkerL == null)
                yield break;

            do
            {
                blinkerL.enabled = true;
                blinkerR.enabled = true;
                yield return new WaitForSeconds(0.2f);
                blinkerL.enabled = false;
                blinkerR.enabled = false;
                yield return new WaitForSeconds(0.33f);
            }
            while (crashed);

            rigid.isKinematic = true;
        }

        void EnableWarningLights()
        {
            // Stops any running turn-signal coroutine first, so two coroutines do not toggle the
            // same blinker renderers.
            StopAllCoroutines();
            StartCoroutine(StartWarningBlink());
        }

        /// <summary>
        /// Turning the lamp on always refreshes a 0.5 s hold, and an "off" request is ignored until
        /// that hold expires. For example, on at t=10, off at t=10.3 is ignored, and off at t=10.6
        /// takes effect. This keeps the lamp from flickering when braking toggles every step.
        /// </summary>
        void SetBrakeLamps(bool state)
        {
            if (state)
            {
                allowTailLampsOffTime = Time.time + 0.5f;

                if (!brakeLampsOn)
                {
                    brakeLampsOn = state;
                    if (stopLight)
                    {
                        stopLight.enabled = true;
                    }
                }
            }
            else
            {
                if (!state && brakeLampsOn && allowTailLampsOffTime < Time.time)
                {
                    brakeLampsOn = state;
                    if (stopLight)
                    {
                        stopLight.enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Handler for the TrafficManager group event. It releases this car only when the event's
        /// group matches the car's own group.
        /// </summary>
        void GroupTriggered(int groupID)
        {
            if (groupID == myGroupID)
            {
                dontMove = false;
            }
        }

        /// <summary>
        /// Resets all per-run state so the same object can be placed again at a new TrafficPoint.
        /// The arrays are allocated before SetBrakeLamps and GetNextWaypoint, because both read
        /// them.
        /// </summary>
        public override void InitVehicle(DrivingDirection direction, TrafficPoint point)
        {
            base.InitVehicle(direction, point);

            if (currentCrossList == null)
                currentCrossList = new List<TrafficCrossroadCollider>();
            else
                currentCrossList.RemoveRange(0, currentCrossList.Count);

            _vertical = 0;
            _horizontal = 0;

            // Sets the cached position and the transform together, because later steps read
            // trans_position.
            trans_position = point.transform.position;
            trans.position = trans_position;

            carDirection = direction;
            // Faces just past the start of this point's path when driving Ordered. When driving
            // Inversed, it faces the end of the previous point's path instead, because it drives
            // the chain backwards.
            if (carDirection != DrivingDirection.Inversed)
            {
                trans.LookAt(point.GetPathPoint(0.03f));
            }
            else
            {
                if (point.PreviousTrafficPoint != null)
                    trans.LookAt(point.PreviousTrafficPoint.GetPathPoint(0.97f));
            }

            // Keeps only yaw, so LookAt toward a higher or lower path point does not leave the car
            // pitched or rolled.
            trans.localRotation = Quaternion.Euler(0, trans.localRotation.eulerAngles.y, 0);

            isVisible = true;
            slowCarAhead = false;

			// Clearing crashed also ends a running warning-blink loop. The rigidbody returns to
			// kinematic, so only the transform code moves the car.
			if (crashed)
			{
				crashed = false;
				rigid.isKinematic = true;
            }

			if (blinkerL)
			{
				blinkerL.enabled = false;
			}

			if (blinkerR)
			{
				blinkerR.enabled = false;
			}

			onCrossroad = false;
            crossroadStop = false;
            braking = false;

            waypointPosition = new Vector3[ANALIZED_POINTS_COUNT];

            waypointPathPointFactor = new float[ANALIZED_POINTS_COUNT];
            nextPointFactor = new float[] { 0.1f, 0.1f };
            deltaAngle = new float[ANALIZED_POINTS_COUNT];

            // MaxValue makes the first distance check always store the measured distance instead
            // of advancing.
            maxDistance = new float[] { float.MaxValue, float.MaxValue };
            currentDistance = new float[ANALIZED_POINTS_COUNT];
            for (int i = 0; i < ANALIZED_POINTS_COUNT; i++)
            {
                maxDistance[i] = float.MaxValue;
                currentDistance[i] = 0;
                waypointPathPointFactor[i] = 0;
            }

            SetBrakeLamps(false);

            // Both waypoints start on the spawn point and take one step with the placeholder
            // factor of 0.1. Ordered driving lands at parameter 0.1. Inversed driving goes to
            // -0.1, wraps to 1 and moves to the previous point. The step is then replaced with the
            // path-based value.
            for (int i = 0; i < ANALIZED_POINTS_COUNT; i++)
            {
                analizedTrafficPoint[i] = point;
                GetNextWaypoint(i);
                nextPointFactor[i] = (nextPointFactorStep / (analizedTrafficPoint[i].PathLength));
            }

            myGroupID = point.Group;
            // A TriggeredStart group keeps the car still until TrafficManager raises
            // GroupTriggered with its group. The subscription is removed in OnDisable.
            triggered = point.TrafficGroup.groupType == TrafficGroup.TrafficGroupType.TriggeredStart;
            if (triggered)
            {
                TrafficManager.Instance.GroupTriggered += GroupTriggered;
                dontMove = true;
            }
            else
            {
                dontMove = false;
            }

            // Re-enables the component so Update and FixedUpdate run again.
            enabled = true;
        }

        /// <summary>
        /// Вызывается после окончательного формирования карты
        /// </summary>
        public void CalculateWaypointsAfterRecording()
        {
            // Resets each waypoint to the far end of its path (1 for Ordered, 0 for Inversed). The
            // search below then walks it back toward the car.
            for (int i = 0; i < ANALIZED_POINTS_COUNT; i++)
            {
                maxDistance[i] = float.MaxValue;
                currentDistance[i] = 0;

                switch (carDirection)
                {
                    case DrivingDirection.Ordered:
                        waypointPathPointFactor[i] = 1;
                        break;
                    case DrivingDirection.Inversed:
                        waypointPathPointFactor[i] = 0;
                        break;
                }

                nextPointFactor[i] = (nextPointFactorStep / (analizedTrafficPoint[i].PathLength));
            }

            // Refreshes waypointCalculationPosition from the current pose before any distances are
            // measured.
            UpdateForwardsTmp();

            for (int i = 0; i < ANALIZED_POINTS_COUNT; i++)
            {
                int wd = 0;
                switch (carDirection)
                {
                    case DrivingDirection.Ordered:
                        // Steps backward from the end of the path until a point lies within the
                        // trigger distance or the path start is reached. This finds the farthest
                        // point along the path within reach. The watchdog stops the loop after
                        // 10000 iterations.
                        do
                        {
                            if (wd++ > 10000)
                            {
                                Debug.LogError("debWD++>10000, i = " + i);
                                break;
                            }

                            waypointPathPointFactor[i] -= nextPointFactor[i];
                            waypointPosition[i] = analizedTrafficPoint[i].GetPathPoint(waypointPathPointFactor[i]);
                            currentDistance[i] = Vector3.Distance(waypointCalculationPosition, waypointPosition[i]);
                        }
                        while (currentDistance[i] > waypointDistanceTrigger[i] && waypointPathPointFactor[i] > 0);

                        // The last subtraction can overshoot below 0, so the parameter is pulled
                        // back into range.
                        if (waypointPathPointFactor[i] < 0)
                        {
                            waypointPathPointFactor[i] = 0;
                        }

                        break;
                    case DrivingDirection.Inversed:

                        do
                        {
                            if (wd++ > 10000)
                            {
                                Debug.LogError("debWD++>10000, i = " + i);
                                break;
                            }

                            waypointPathPointFactor[i] += nextPointFactor[i];
                            waypointPosition[i] = analizedTrafficPoint[i].GetPathPoint(waypointPathPointFactor[i]);
                            currentDistance[i] = Vector3.Distance(waypointCalculationPosition, waypointPosition[i]);
                        }
                        while (currentDistance[i] > waypointDistanceTrigger[i] && waypointPathPointFactor[i] < 1);

                        if (waypointPathPointFactor[i] > 1)
                        {
                            waypointPathPointFactor[i] = 1;
                        }

                        break;
                }

                // Moves one step past the found point, so the waypoint sits just ahead of the
                // reachable spot.
                GetNextWaypoint(i);
            }
        }

        /// <summary>
        /// Advances one waypoint by one step. Past the end of a path, the parameter restarts at the
        /// other end of the neighbouring point, and any overshoot is dropped: 0.95 + 0.1 becomes 0,
        /// not 0.05. If there is no neighbour, the path is finished. A Stop respawn mode then sets
        /// crashed, which halts Update and FixedUpdate. OnPathFinished is called, and the waypoint
        /// position is left unchanged.
        /// </summary>
        void GetNextWaypoint(int index)
        {
            switch (carDirection)
            {
                case DrivingDirection.Ordered:
                    waypointPathPointFactor[index] += nextPointFactor[index];
                    if (waypointPathPointFactor[index] >= 1)
                    {
                        waypointPathPointFactor[index] = 0;
                        if (analizedTrafficPoint[index].NextTrafficPoint == null)
                        {
                            if (analizedTrafficPoint[index].TrafficGroup.respawnMode == TrafficGroup.RespawnMode.Stop)
                            {
                                crashed = true;
                            }

                            OnPathFinished(analizedTrafficPoint[index]);
                            break;
                        }

                        analizedTrafficPoint[index] = analizedTrafficPoint[index].NextTrafficPoint;
                        nextPointFactor[index] = (nextPointFactorStep / (analizedTrafficPoint[index].PathLength));
                    }

                    waypointPosition[index] = analizedTrafficPoint[index].GetPathPoint(waypointPathPointFactor[index]);
                    break;

                // Mirror of the Ordered case: the parameter counts down and wraps from 0 to 1 onto
                // PreviousTrafficPoint.
                case DrivingDirection.Inversed:
                    waypointPathPointFactor[index] -= nextPointFactor[index];
                    if (waypointPathPointFactor[index] <= 0)
                    {
                        waypointPathPointFactor[index] = 1;
                        if (analizedTrafficPoint[index].PreviousTrafficPoint == null)
                        {
                            if (analizedTrafficPoint[index].TrafficGroup.respawnMode == TrafficGroup.RespawnMode.Stop)
                            {
                                crashed = true;
                            }

                            OnPathFinished(analizedTrafficPoint[index]);
                            break;
                        }

                        analizedTrafficPoint[index] = analizedTrafficPoint[index].PreviousTrafficPoint;
                        nextPointFactor[index] = (nextPointFactorStep / (analizedTrafficPoint[index].PathLength));
                    }

                    waypointPosition[index] = analizedTrafficPoint[index].GetPathPoint(waypointPathPointFactor[index]);
                    break;
            }
        }

        /// <summary>
        /// Caches the measuring point, the yaw pivot and the forward vector. FixedUpdate calls it
        /// before CalculateInput and CheckDistanceFromWaypoints, which read these cached values.
        /// </summary>
        void UpdateForwardsTmp()
        {
            waypointCalculationPosition = trans.TransformPoint(waypointCalculationDeltaPosition);
            rotationPoint = trans.TransformPoint(rotationPointDeltaPosition);
            trans_forward = trans.forward;
        }

        /// <summary>
        /// Converts the three local ray origins to world space for the current pose.
        /// </summary>
        void UpdateRayPositions()
        {
            for (int i = 0; i < rayPositions.Length; i++)
            {
                rayPositions[i] = trans.TransformPoint(rayDeltaPositions[i]);
            }
        }

        /// <summary>
        /// Runs the throttle and steering logic at the physics rate. Waypoints advance only while
        /// the throttle is positive, so a stopped car keeps its targets.
        /// </summary>
        void FixedUpdate()
        {
            if (dontMove || crashed)
                return;

            if (GameManager.Instance.GameState != GameState.Playing && GameManager.Instance.GameState != GameState.WaitingForPlayer)
                return;

            UpdateForwardsTmp();

            CalculateInput();

            if (_vertical > 0)
            {
                CheckDistanceFromWaypoints();
            }
        }

        /// <summary>
        /// Applies movement scaled by Time.deltaTime. Wheel and suspension visuals are skipped
        /// while the car is flagged invisible.
        /// </summary>
        void Update()
        {
            if (dontMove || crashed)
                return;

            if (GameManager.Instance.IsPaused)
                return;

            if (GameManager.Instance.GameState != GameState.Playing && GameManager.Instance.GameState != GameState.WaitingForPlayer)
                return;

            UpdateTransformTranslate();
            UpdateTransformRotation();

            if (isVisible)
            {
                UpdateWheelRotation();

                if (slowPerformance == false)
                {
                    UpdateSuspensionRotation();
                }
            }

            // exit brake state
            if (braking && disableBrakingTime < Time.time)
            {
                braking = false;
            }
        }

        /// <summary>
        /// Called from outside this class rather than every frame here. It casts one of the three
        /// forward rays per call.
        /// </summary>
        public override void UpdateRay()
        {
            if (crashed)
                return;

            UpdateRayPositions();
            CheckRay();
        }

        #region TrafficCarBehaviour
        /// <summary>
        /// Speed is throttle times maxSpeed. acceleration is the change in speed since the previous
        /// call, and the suspension tilt reads it.
        /// </summary>
        void UpdateTransformTranslate()
        {
            prevTranslateSpeed = currentTranslateSpeed;
            currentTranslateSpeed = _vertical * maxSpeed;

            acceleration = currentTranslateSpeed - prevTranslateSpeed;

            // Zeroing y keeps the move horizontal. It also flattens the cached forward vector that
            // the angle code reads.
            trans_forward.y = 0;
            trans.Translate(trans_forward * currentTranslateSpeed * Time.deltaTime, Space.World);
            trans_position = trans.position;
            // In 3D mode, the height follows the near waypoint's y, smoothed over 0.1 s; otherwise
            // the horizontal result is applied directly.
            if (TrafficManager.Instance.enable3d)
            {
                trans_position.y = waypointPosition[0].y;
                trans.position = Vector3.SmoothDamp(trans.position, trans_position, ref _velocityPosition, 0.1f);
            }
            else
            {
                trans.position = trans_position;
            }
        }

        /// <summary>
        /// Yaws the car around rotationPoint. The steering effect grows with speed up to
        /// maxSpeed*maxTurnSpeedFactor and then eases toward half. With defaults (maxSpeed 10,
        /// factor 0.5) and full steering, speed 2.5 gives 0.5 and speed 10 gives lerp(1, 0.5, 0.5)
        /// = 0.75. Yaw per second is that value times maxWheelAngle.
        /// </summary>
        void UpdateTransformRotation()
        {
            if (currentTranslateSpeed > maxSpeed * maxTurnSpeedFactor)
            {
                targetWheelRotationAngle = _horizontal * Mathf.Lerp(1, 0.5f, (currentTranslateSpeed - maxSpeed * maxTurnSpeedFactor) / maxSpeed);
            }
            else
            {
                targetWheelRotationAngle = _horizontal * (currentTranslateSpeed / (maxSpeed * maxTurnSpeedFactor));
            }

            trans.RotateAround(rotationPoint, vUp, (targetWheelRotationAngle * maxWheelAngle) * Time.deltaTime);

            // LookAt is used only to read the pitch toward the far waypoint. The yaw and roll
            // captured here are restored afterwards, with only the pitch smoothed toward the
            // target.
            Vector3 prevEuler = trans.eulerAngles;
            trans.LookAt(waypointPosition[1]);

            if (trans.eulerAngles.x != 0)
            {
                prevEuler.x = Mathf.SmoothDampAngle(prevEuler.x, trans.eulerAngles.x, ref _velocityAngle, 0.1f);
				// Falls back to the raw target pitch if the smoothing returns NaN or infinity.
				if (float.IsNaN(prevEuler.x) || float.IsInfinity(prevEuler.x))
				{
					prevEuler.x = trans.eulerAngles.x;
				}
			}
            else
            {
                // A target pitch of exactly 0 snaps the car level.
                prevEuler.x = 0;
            }

            trans.eulerAngles = prevEuler;
        }
        #endregion

        public float rayPositionsCorrection;
        /// <summary>
        /// Sets throttle and steering by priority. A crossroad stop overrides everything.
        /// Otherwise, a sharp far-waypoint angle brings corner slowdown, an active brake lerps the
        /// throttle down, a slow car ahead makes the car match its speed, and in all other cases it
        /// accelerates. Steering follows the near waypoint.
        /// </summary>
        void CalculateInput()
        {
            if (crashed)
                return;

            for (int i = 0; i < ANALIZED_POINTS_COUNT; i++)
            {
                deltaAngle[i] = GetAngle(i);
                // Angles under 1 degree are treated as straight, so tiny errors do not cause
                // constant steering.
                if (Mathf.Abs(deltaAngle[i]) < 1)
                    deltaAngle[i] = 0;
            }

            if (crossroadStop)
            {
                if (_vertical > 0.05f)
                {
                    // The brake force grows 10% per step, so slowing sharpens over time. For
                    // example, a force of 2 lerps by 0.066 and the next step by 0.0726. Below 0.05
                    // the throttle snaps to 0.
                    _vertical = Mathf.Lerp(_vertical, 0, crossroadBrakeForce* 0.033f);
                    crossroadBrakeForce *= 1.1f;
                }
                else
                {
                    _vertical = 0;
                }
                SetBrakeLamps(true);
            }
            else
            {
                //slowdown on corners
                bool cornering = Mathf.Abs(deltaAngle[1]) > TURN_ANGLE_TRIGGER;
                if (cornering)
                {
                    slowCarAhead = false;

                    if (currentTranslateSpeed > cornersSpeed)
                    {
                        // A fixed cut of 0.0266 per step while faster than cornersSpeed, about
                        // four times the default acceleration step.
                        _vertical -= 0.0266f;

                        SetBrakeLamps(true);
                    }
                }

                if (braking)
                {
                    // Lerp fraction 0.033 times currentCarBrakeFactor. At the maximum factor of 3,
                    // that is about 10% of the throttle per step.
                    _vertical = Mathf.Lerp(_vertical, 0, 0.033f * currentCarBrakeFactor);
                    SetBrakeLamps(true);
                }
                else if (slowCarAhead)
                {
                    // Moves the throttle toward the front car's speed as a fraction of maxSpeed,
                    // capped at 1, at the normal acceleration rate in either direction.
                    _vertical = Mathf.MoveTowards(_vertical, Mathf.Min(1, slowerCarCurrentTranslateSpeed / maxSpeed), carAcceleration);
                    SetBrakeLamps(false);
                }
                else
                {
                    if (_vertical < 1)
                    {
                        if (cornering)
                        {
                            // While cornering, it accelerates only below 90% of cornersSpeed, so
                            // the corner speed is not overshot.
                            if (currentTranslateSpeed < cornersSpeed * 0.9f)
                            {
                                _vertical += carAcceleration;

                                SetBrakeLamps(false);
                            }
                        }
                        else
                        {
                            _vertical += carAcceleration;
                            SetBrakeLamps(false);
                        }
                    }
                }
            }

            // 0.05 per degree, so an error of 20 degrees or more gives full steering. The lerp by
            // steeringLerpFactor damps sudden changes.
            _horizontal = Mathf.Lerp(_horizontal, Mathf.Clamp(deltaAngle[0] * 0.05f, -1, 1), steeringLerpFactor);
        }
        /// <summary>
        /// Far-waypoint angle in degrees above which CalculateInput treats the car as cornering.
        /// </summary>
        public float TURN_ANGLE_TRIGGER = 1.0f;
        float GetAngle(int index)
        {
            return GetDeltaAngle(waypointPosition[index].x - waypointCalculationPosition.x, waypointPosition[index].z - waypointCalculationPosition.z, trans_forward.x, trans_forward.z);
        }

        float angle1, angle2, _deltaAngle;
        /// <summary>
        /// Converts two x/z vectors to headings with Atan2(x, z), then negates their difference,
        /// converts it to degrees and wraps it into -180..180. Example: target (1,0) and forward
        /// (0,1) give (0 - π/2) * -57.3 = +90. The result is positive when the target is clockwise
        /// from the forward direction seen from above.
        /// </summary>
        float GetDeltaAngle(float a1, float a2, float b1, float b2)
        {
            angle1 = Mathf.Atan2(a1, a2);
            angle2 = Mathf.Atan2(b1, b2);
            _deltaAngle = (angle2 - angle1) * -57.29578f;

            if (_deltaAngle > 180)
            {
                return _deltaAngle - 360;
            }
            if (_deltaAngle < -180)
            {
                return _deltaAngle + 360;
            }

            return _deltaAngle;
        }

        /// <summary>
        /// A waypoint advances when it is within its trigger distance, or when its distance starts
        /// growing, meaning it was passed. For example, readings of 5, 4 and then 4.5 advance it at
        /// 4.5. Each call advances each waypoint at most one step.
        /// </summary>
        void CheckDistanceFromWaypoints()
        {
            if (DEBUG)
            {
                Debug.Log("CheckDistanceFromWaypoints: waypointCalculationPosition = " + waypointCalculationPosition + ", waypointPosition[0] = " + waypointPosition[0] + ", waypointPosition[1] = " + waypointPosition[1]);
            }

            for (int i = 0; i < ANALIZED_POINTS_COUNT; i++)
            {
                currentDistance[i] = Vector3.Distance(waypointCalculationPosition, waypointPosition[i]);

                if (maxDistance[i] < currentDistance[i] || currentDistance[i] < waypointDistanceTrigger[i])
                {
                    maxDistance[i] = float.MaxValue;
                    GetNextWaypoint(i);
                }
                else
                {
                    maxDistance[i] = currentDistance[i];
                }
            }
        }

        /// <summary>
        /// Walks forward from the far waypoint's parameter in steps of 0.2, switching to the next
        /// point once the parameter reaches 1. It returns the first sampled point at least the
        /// given distance from waypointCalculationPosition. The watchdog stops the loop after 10000
        /// iterations.
        /// </summary>
        Vector3 GetPathPointAtDistnace(float distance)
        {
            Vector3 pathPoint = waypointCalculationPosition;
            float currentDist = 0;

            float moveFactor = waypointPathPointFactor[1];
            TrafficPoint tp = analizedTrafficPoint[1];

            int wd = 0;

            do
            {
                if (wd++ > 10000)
                {
                    Debug.LogError("WatchDog");
                    break;
                }

                moveFactor += 0.2f;
                if (moveFactor >= 1)
                {
                    tp = tp.NextTrafficPoint;
                }

                currentDist = Vector3.Distance(pathPoint, tp.GetPathPoint(moveFactor));
            }
            while (currentDist < distance);

            return tp.GetPathPoint(moveFactor);
        }

        void CheckRay()
        {
            // Steering shortens the ray so it does not sweep across neighbouring lanes. With
            // length 12, steering of 0.1 gives 6 + lerp(6, 0, 0.4) = 9.6, and steering of 0.25 or
            // more gives 6.
            if (Mathf.Abs(_horizontal) < 0.1f)
            {
                rayLength = defaultRayLength;
            }
            else
            {
                rayLength = defaultRayLength * 0.5f + Mathf.Lerp(defaultRayLength * 0.5f, 0, Mathf.Abs(_horizontal * 4));
            }

            // Cycles through the three origins, one per call, so covering the full width takes
            // three calls.
            rayPositionIndex++;
            if (rayPositionIndex == rayPositions.Length)
            {
                rayPositionIndex = 0;
            }

            rayDirection = waypointPosition[1] - rayPositions[1]; // направление луча
            rayDirection.y = 0;
            // The ray points between straight ahead and the far waypoint, so on bends it follows
            // the road.
            rayDirection = Vector3.Lerp(trans_forward, rayDirection.normalized, rayAngleFactor);

            if (Physics.Raycast(rayPositions[rayPositionIndex], rayDirection, out raycastHit, rayLength))
            { // если есть пересечения с машиной
                int hitLayer = raycastHit.collider.gameObject.layer;
                if (hitLayer == trafficLayerId)
                {
                    oldCarInFrontOfMe = carInFrontOfMe;
                    carInFrontOfMe = raycastHit.collider.gameObject.GetComponentInParent<TrafficCarBehaviour>();
                    // A car facing against this one is ignored, so traffic in the opposite lane
                    // causes no braking.
                    if (carInFrontOfMe != null && Vector3.Dot(trans_forward, carInFrontOfMe.transform.forward) < 0)
                    {
                        return;
                    }

                    // машина стоит на кресте, он имеет преимущество, чтобы проехать
                    if (onCrossroad || !forceGo || oldCarInFrontOfMe != carInFrontOfMe)
                    {
                        if (carInFrontOfMe == null || carInFrontOfMe == this)
                        {
                            return;
                        }

                        // если перед нами сломаная машина, то притормаживаем
                        if (carInFrontOfMe.crashed == true)
                        {
                            slowCarAhead = false;
                            currentCarBrakeFactor = maxBrakeForce;
                            braking = true;
                            disableBrakingTime = Time.time + minBrakingDuration;
                        }
                        else
                        {
                            slowerCarCurrentTranslateSpeed = carInFrontOfMe.currentTranslateSpeed;

                            float angle = Vector3.Angle(carInFrontOfMe.trans_forward, trans_forward);
                            // A car heading within 45 degrees of this one is followed. The brake
                            // factor falls linearly from 3 at distance 0 to 0 at the ray's end,
                            // and the car brakes inside half the ray length. Example with a
                            // 12-unit ray and a hit at 3: factor 2.25, and it brakes because 6 <
                            // 12.
                            if (angle < 45)
                            {
                                slowCarAhead = true;
                                // SPEED DOWN
                                currentCarBrakeFactor = (-(1 / rayLength) * raycastHit.distance + 1) * maxBrakeForce;
                                if (2 * raycastHit.distance < rayLength) // BRAKE
                                {
                                    braking = true;
                                }
                                else
                                {
                                    braking = false;
                                }
                            }
                            else
                            {
                                // A car crossing at 45 degrees or more always causes braking,
                                // scaled by how close it is.
                                slowCarAhead = false;
                                // BRAKE
                                currentCarBrakeFactor = (-(1 / rayLength) * raycastHit.distance + 1) * maxBrakeForce;
                                braking = true;
                            }

                            disableBrakingTime = Time.time + minBrakingDuration;

                            // When both cars stand still and face more than 90 degrees apart, this
                            // is a deadlock. The car to the front-left is asked to wait, and this
                            // car ignores it for a second.
                            if (angle > 90 && currentTranslateSpeed < 0.01f && carInFrontOfMe.currentTranslateSpeed < 0.01f)
                            {
                                CheckLeftRay();
                                ForceGo();
                            }
                        }
                    }
                }
                else if (!crossroadStop && !onCrossroad && hitLayer == crossroadLayerId)
                {
                    TrafficCrossroadCollider currentCross = raycastHit.collider.GetComponent<TrafficCrossroadCollider>();
                    TrafficCrossroad.DirectionOnCrossroad dir = CheckDirectionOnCrossroad();

                    switch (currentCross.type)
                    {
                        //равнозначный крест
                        case TrafficCrossroadCollider.Type.basic:

                            // Может проследовать
                            if (currentCross.IsEmpty())
                            {
                                onCrossroad = true;
                            }
                            else
                            {
                                crossroadStop = true;
                                // The extra 0.01 keeps the stop force positive even at the ray's
                                // far end, where the distance term reaches 0.
                                crossroadBrakeForce = (-(1 / rayLength) * raycastHit.distance + 1 + 0.01f) * maxBrakeForce;
                            }

                            // The car registers with the crossroad so other cars see it as
                            // occupied. The list lets CheckBackRay and collisions deregister it
                            // later.
                            currentCrossList.Add(currentCross);
                            currentCross.AddCar(this, dir);

                            StartCoroutine(StartBlink(dir));
                            break;
                        case TrafficCrossroadCollider.Type.trafficLight:
                            // A traffic-light collider whose forward points along the car's travel
                            // is ignored. Only colliders facing the car start the light logic.
                            if (Vector3.Dot(raycastHit.collider.transform.forward, trans_forward) > 0)
                                return;

                            // onCrossroad is set even when the light says stop. crossroadStop then
                            // holds the car, and the exit colliders list tells CheckBackRay when
                            // the car has left.
                            onCrossroad = true;
                            if (!currentCross.CanEnterOnCrossroads(this, dir))
                            {
                                crossroadStop = true;
                                crossroadBrakeForce = (-(1 / rayLength) * raycastHit.distance + 1 + 0.01f) * maxBrakeForce;
                            }

                            currentCrossList = currentCross.GetExitingCrossColliderList();
                            StartCoroutine(StartBlink(dir));
                            break;
                    }
                    if (DEBUG) Debug.Log("cross.type = " + currentCross.type + ", crossroadBrakeForce = " + crossroadBrakeForce + ", raycastHit.distance = " + raycastHit.distance);
                }

                // The player's vehicle always causes braking. Closeness sets both strength and
                // duration: a hit at 6 of 12 gives factor 0.5, which brakes at 1.5 for 0.5 s.
                if (hitLayer == playerCarLayerId)
                {
                    braking = true;
                    float factor = (-(1 / rayLength) * raycastHit.distance + 1);
                    disableBrakingTime = Time.time + factor;
                    currentCarBrakeFactor = factor * maxBrakeForce;
                }
            }
            else
            {
                // A clear ray ends speed matching, but braking stays until its own timer runs out.
                slowCarAhead = false;
            }

            if (onCrossroad)
            {
                CheckBackRay();
            }
        }

        /// <summary>
        /// Lets the car drive onto the crossroad by clearing the stop and marking it as crossing.
        /// </summary>
        public void EnterOnCrossway()
        {
            slowCarAhead = false;
            crossroadStop = false;
            onCrossroad = true;
        }

        /// <summary>
        /// Casts backward from 1 unit above the car. Finding one of its registered crossroad
        /// colliders behind it means the car has left. It then deregisters, clears the list and
        /// clears onCrossroad, which also ends the blink loop once no stop is pending.
        /// </summary>
        void CheckBackRay()
        {
            if (Physics.Raycast(trans_position + vUp, -trans_forward, out raycastHit, defaultRayLength * 2))
            {
                if (raycastHit.collider.gameObject.layer == crossroadLayerId)
                {
                    TrafficCrossroadCollider currentCross = raycastHit.collider.GetComponent<TrafficCrossroadCollider>();

                    if (currentCrossList.Contains(currentCross))
                    {
                        // INFINITE CROSS PROBLEM
                        if (currentCross.type == TrafficCrossroadCollider.Type.trafficLight && Vector3.Dot(raycastHit.collider.transform.forward, trans_forward) < 0)
                        {
                            return;
                        }

                        currentCrossList.RemoveRange(0, currentCrossList.Count);
                        currentCross.RemoveCar(this);
                        onCrossroad = false;
                    }
                }
            }
        }

        void CheckLeftRay()
        {
            // A diagonal 45 degrees forward-left, twice the default ray length. It asks the car
            // ahead to wait only if that same car is hit here too.
            if (Physics.Raycast(waypointCalculationPosition, (trans_forward * defaultRayLength * 2 - trans.right * defaultRayLength * 2), out raycastHit, defaultRayLength * 2))
            {
                if (raycastHit.collider.gameObject.layer == trafficLayerId)
                {
                    if (carInFrontOfMe == raycastHit.collider.gameObject.GetComponentInParent<TrafficCarBehaviour>())
                    {
                        carInFrontOfMe.Wait();
                    }
                }
            }
        }

        /// <summary>
        /// Invoke looks up the method by its string name, so renaming EndForceGo would silently
        /// stop forceGo from resetting.
        /// </summary>
        void ForceGo()
        {
            forceGo = true;
            Invoke("EndForceGo", 1);
        }

        void EndForceGo()
        {
            forceGo = false;
        }

        /// <summary>
        /// Brakes for one second with the current brake factor, which another car uses to give way
        /// in a deadlock.
        /// </summary>
        public void Wait()
        {
            braking = true;
            disableBrakingTime = Time.time + 1;
        }

        /// <summary>
        /// Wraps by only one turn before clamping: -400 becomes -40, but -800 becomes -440, which
        /// the clamp then limits.
        /// </summary>
        float ClampAngle(float angle, float min, float max)
        {
            if (angle < -360)
            {
                angle += 360;
            }

            if (angle > 360)
            {
                angle -= 360;
            }

            return Mathf.Clamp(angle, min, max);
        }

        /// <summary>
        /// Pitches the model against acceleration and rolls it with steering scaled by speed over
        /// cornersSpeed. It eases 10% toward the target each frame. With an acceleration of 0.066
        /// and softness 1, the pitch target is about -0.4 degrees.
        /// </summary>
        void UpdateSuspensionRotation()
        {
            if (_vertical < 0.05f)
            {
                targetModelRotVec = vZero;
            }
            else
            {
                targetModelRotVec.x = -acceleration * suspensionSoftnes * 6;
            }

            if (Mathf.Abs(_horizontal) > 0.05f)
            {
                targetModelRotVec.z = _horizontal * suspensionSoftnes * 6 * (currentTranslateSpeed / cornersSpeed);
            }
            else
            {
                targetModelRotVec.z = 0;
            }

            modelTransform.localRotation = Quaternion.Lerp(modelTransform.localRotation, Quaternion.Euler(targetModelRotVec), 0.1f);
        }

        public float wheelRotationFactor = 50;
        Vector3 rotTmp = Vector3.zero;
        float frontWheelAngleTmp = 0;
        /// <summary>
        /// The roll angle accumulates with distance travelled. The front wheels steer between -60
        /// and 60 degrees, smoothed at 11 × deltaTime: steering of 0.5 targets lerp(-60, 60, 0.75)
        /// = 30. Elements 0 and 1 are the front wheels and element 2 is rear with no steering, so
        /// the array needs at least three entries.
        /// </summary>
        void UpdateWheelRotation()
        {
            rotTmp.x += currentTranslateSpeed * Time.deltaTime * wheelRotationFactor;
            rotTmp.y = frontWheelAngleTmp = Mathf.Lerp(frontWheelAngleTmp, Mathf.Lerp(-maxWheelAngle, maxWheelAngle, (_horizontal + 1) * 0.5f), Time.deltaTime * 11);

            for (int i = 0; i < 2; i++) //FOR FRONT WHEEEL
            {
                allWheelsTransform[i].localRotation = Quaternion.Euler(rotTmp);
            }

            rotTmp.y = 0;
            allWheelsTransform[2].localRotation = Quaternion.Euler(rotTmp);
        }

        /// <summary>
        /// The first hit by the player's vehicle or another traffic car crashes this car. Physics
        /// is turned on, the hazard lights start, and the car leaves any crossroad it held so it no
        /// longer blocks that crossroad.
        /// </summary>
        void OnCollisionEnter(Collision c)
        {
            if (crashed)
                return;

            if (c.gameObject.layer == playerCarLayerId || c.gameObject.layer == trafficLayerId)
            {
                crashed = true;
                rigid.isKinematic = false;

                EnableWarningLights();


                if (onCrossroad || crossroadStop)
                {
                    if (currentCrossList.Count != 0)
                    {
                        currentCrossList[0].RemoveCar(this);
                        currentCrossList.RemoveRange(0, currentCrossList.Count);
                    }
                    onCrossroad = false;
                }
            }
        }

        Vector3 colliderScale = Vector3.zero;
        Vector3 colliderCenter = Vector3.zero;
        /// <summary>
        /// Takes the union of all child colliders' world-axis bounds. The size gives the car's
        /// width for the ray origins. The centre z is the front edge's offset from the origin along
        /// world z, and y is fixed at 1.5.
        /// </summary>
        void CalculateCollidersBounds()
        {
            Vector3 maxPos = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            Vector3 minPos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

            for (int i = 0; i < allColliders.Length; i++)
            {
                minPos = new Vector3(Mathf.Min(minPos.x, allColliders[i].bounds.min.x), Mathf.Min(minPos.y, allColliders[i].bounds.min.y), Mathf.Min(minPos.z, allColliders[i].bounds.min.z));
                maxPos = new Vector3(Mathf.Max(maxPos.x, allColliders[i].bounds.max.x), Mathf.Max(maxPos.y, allColliders[i].bounds.max.y), Mathf.Max(maxPos.z, allColliders[i].bounds.max.z));
            }

            colliderScale = new Vector3(maxPos.x - minPos.x, maxPos.y - minPos.y, maxPos.z - minPos.z);
            colliderCenter = new Vector3(0, 1.5f, maxPos.z - transform.position.z);
        }
    }
}
