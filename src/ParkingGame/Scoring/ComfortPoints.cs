/*
 * Keeps a running comfort score for the current drive. Gameplay code calls IncreasePoints or
 * DecreasePoints with a ComfortPointsType; each call adds the matching configured reward or
 * penalty, shows a green or red message, and clamps the total to the range minPoints to maxPoints.
 * When GameManager raises VehicleLoaded, the score returns to startPoints, the new vehicle's
 * collision event is hooked to a crash penalty, the door button is hidden and the per-drive flags
 * are cleared. A penalty that brings the total down to minPoints tells GameManager to play the
 * failed end-game animation. StartBussStopCutscene runs a timed bus-stop sequence that turns the
 * camera and hides HUD objects, then either ends the game or restores the view and shows the door
 * button.
 */
using UnityEngine;
using System.Collections;
using ParkingGame.Cameras;
using ParkingGame.Waypoints;
using ParkingGame.Gameplay;

namespace ParkingGame.Scoring {

    public class ComfortPoints : MonoBehaviour {

        /// <summary>
        /// Filled lazily by the Instance getter and kept for later accesses.
        /// </summary>
        private static ComfortPoints _instance;

        /// <summary>
        /// On first use, searches the scene for the component and caches it. While no ComfortPoints
        /// exists, this returns null and searches again on every access.
        /// </summary>
        public static ComfortPoints Instance {
            get {
                if (_instance == null) {
                    _instance = (ComfortPoints) UnityEngine.Object.FindObjectOfType(typeof(ComfortPoints));
                }

                return _instance;
            }
        }

        /// <summary>
        /// Chooses which amount IncreasePoints or DecreasePoints applies and which message they
        /// show. DecreasePoints handles every member. IncreasePoints has no case for Braking, Crash
        /// or DoubleLine, so for those it only applies the upper clamp.
        /// </summary>
        public enum ComfortPointsType {
            Doors,
            Crossroad,
            Speed,
            Sign,
            Braking,
            Crash,
            Waypoint,
            Seatbelt,
            Blinkers,
            DoubleLine,
            HeadLights,
            Wipers,
        }

        /// <summary>
        /// Penalty messages use red text and bonus messages use green.
        /// </summary>
        private MessageStyle penalityStyle = new MessageStyle(Color.red, true, MessageIcon.None);
        private MessageStyle bonusStyle = new MessageStyle(Color.green, true, MessageIcon.None);

        /// <summary>
        /// The score starts here on each vehicle load. DecreasePoints clamps it at minPoints, which
        /// defaults to 0, and IncreasePoints caps it at maxPoints.
        /// </summary>
        public float startPoints = 500f;
        public float minPoints;
        public float maxPoints = 1000f;

        /// <summary>
        /// Running total that OnVehicleLoaded resets and ComfortScore reads when the level ends.
        /// </summary>
        public float currentPoints;

        /// <summary>
        /// In each pair, x is the reward that IncreasePoints adds and y is the penalty that
        /// DecreasePoints adds, so y is negative. Both are scaled by the multiplier: speedPoints
        /// (5, -40) with multiplier 2 gives +10 or -80.
        /// </summary>
        public Vector2 doorsPoints = new Vector2(40f, -40f);
        public Vector2 crossroadPoints = new Vector2(40f, -40f);
        public Vector2 speedPoints = new Vector2(5f, -40f);
        public Vector2 signPoints = new Vector2(40f, -40f);
        public Vector2 waypointPoints = new Vector2(40f, -10f);
        public Vector2 blinkersPoints = new Vector2(40f, -40f);
        public Vector2 seatbeltPoints = new Vector2(40f, -40f);
        public Vector2 headLightsPoints = new Vector2(40f, -40f);
        public Vector2 wipersPoints = new Vector2(40f, -40f);
        /// <summary>
        /// Penalty-only amounts with no reward part. DecreasePoints applies crashPoints once per
        /// call and does not scale it by the multiplier.
        /// </summary>
        public float crashPoints = -40f;
        public float doubleLinePoints = -40f;

        #region Braking Parameters
        /// <summary>
        /// Braking penalties only count while trackBraking is true. Otherwise, DecreasePoints with
        /// Braking returns before any change, clamp or failure check.
        /// </summary>
        [HideInInspector]
        public bool trackBraking;
        [HideInInspector]
        public float safeBrakingSpeed = 2f;
        [HideInInspector]
        public float nextPenalityTimeForBrake = 2f;
        [HideInInspector]
        public float brakingPoints = -40f;
        public float CurrentBrakingValue { get; set; }
        [HideInInspector]
        public AnimationCurve brakeTimeAllowed;
        [HideInInspector]
        public bool contantCurveTimeCalculate;
        #endregion

        public float nextPenalityTimeForSpeed = 5f;
        public float nextRewardTimeForSpeed = 5f;
        public float allowedSpeedExced = 5f;

        public float nextPenalityTimeForSeatbelt = 5f;
        public float nextPenalityTimeForHeadlights = 10f;
        public float nextPenalityTimeForWipers = 10f;
        public float nextPenalityTimeForDoubleLine = 5f;
        public float allowedTimeForExceededSpeed = 1f;
        public float NextBusStopTime { get; set; }

        public ChangeDoorCommand ChangeDoorButton { get; set; }
        public GameObject [] objectsToDisableOnCutScene;

        public float defaultSpeedLimit = 90f;

        public bool Seatbelts { get; set; }
        public bool SeatbeltBonusGranted { get; set; }

        public bool HeadLights { get; set; }
        public bool HeadLightsBonusGranted { get; set; }

        /// <summary>
        /// The setter stores the state and copies it to the "IsOn" bool of the vehicle's inside and
        /// outside wipers, skipping any that are not set. The cast requires the loaded vehicle to
        /// be a Car.
        /// </summary>
        private bool _wipers;
        public bool Wipers {
            get { return _wipers; }
            set {
                _wipers = value;
                if(GameManager.Instance.Vehicle!=null)
                {
                    Car car = (Car)(GameManager.Instance.Vehicle);
                    if (car.insideWipers != null)
                    {
                        car.insideWipers.SetBool("IsOn", _wipers);
                    }

                    if (car.outsideWipers != null)
                    {
                        car.outsideWipers.SetBool("IsOn", _wipers);
                    }
                }
            }
        }
        public bool WipersBonusGranted { get; set; }

        #region UNITY MONO FUNCTIONS
        /// <summary>
        /// Subscribes to vehicle loads and looks up the door button by its object name. The button
        /// stays hidden until a bus-stop cutscene that does not end the game turns it on.
        /// </summary>
        private void Start () {
            GameManager.Instance.VehicleLoaded += OnVehicleLoaded;

            GameObject button = GameObject.Find("ChangeDoorButton");
            if (button != null) {
                ChangeDoorButton = button.GetComponent<ChangeDoorCommand>();

                if (ChangeDoorButton != null) {
                    ChangeDoorButton.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Mirrors the subscription made in Start, so GameManager stops calling this component
        /// after it is destroyed.
        /// </summary>
        private void OnDestroy() {
            GameManager.Instance.VehicleLoaded -= OnVehicleLoaded;
        }
#endregion

#region EventHandler
        /// <summary>
        /// Resets all per-drive state each time a vehicle is loaded, so a restarted level starts
        /// from startPoints with the bonus flags cleared.
        /// </summary>
        private void OnVehicleLoaded() {
            currentPoints = startPoints;

            // Subscribes to the collision event of the vehicle that has just been loaded, so
            // crashes on that vehicle are penalized.
            GameManager.Instance.Vehicle.VehicleCollision += OnVehicleCrashed;

            if (ChangeDoorButton != null) {
                ChangeDoorButton.DoorsOpened = false;
                ChangeDoorButton.gameObject.SetActive(false);
            }

            SetupHUDForCutscene(false);

            // Cancels a bus-stop cutscene that may still be running from the previous vehicle, so
            // it cannot end the game or re-enable the HUD afterwards.
            StopAllCoroutines();

            Seatbelts = false;
            SeatbeltBonusGranted = false;
            HeadLights = false;
            HeadLightsBonusGranted = false;
            WipersBonusGranted = false;
        }

        /// <summary>
        /// Every collision the vehicle reports costs crashPoints once.
        /// </summary>
        private void OnVehicleCrashed(Collision collision) {
            DecreasePoints(ComfortPointsType.Crash,1);
        }
#endregion

        /// <summary>
        /// Increases points by comfort point enum type.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="multipler">One time or depends on situation</param>
        public void IncreasePoints(ComfortPointsType type, float multipler = 1) {
            // Adds the x reward of the type's pair, scaled by multipler. Seatbelt, HeadLights and
            // Wipers also set their granted flag.
            switch (type) {
                case ComfortPointsType.Doors:
                    currentPoints += doorsPoints.x * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Closed doors", bonusStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.Crossroad:
                    currentPoints += crossroadPoints.x * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Green lights", bonusStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.Speed:
                    currentPoints += speedPoints.x * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Good speed", bonusStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.Sign:
                    currentPoints += signPoints.x * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Road sign", bonusStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.Waypoint:
                    currentPoints += waypointPoints.x * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("On time", bonusStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.Seatbelt:
                    currentPoints += seatbeltPoints.x * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Seatbelt", bonusStyle, 0.1f, 1);
                    SeatbeltBonusGranted = true;
                    break;
                case ComfortPointsType.Blinkers:
                    currentPoints += blinkersPoints.x * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Blinkers", bonusStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.HeadLights:
                    currentPoints += headLightsPoints.x * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Headlights", bonusStyle, 0.1f, 1);
                    HeadLightsBonusGranted = true;
                    break;
                case ComfortPointsType.Wipers:
                    currentPoints += wipersPoints.x * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Wipers", bonusStyle, 0.1f, 1);
                    WipersBonusGranted = true;
                    break;
            }
            // Only the upper bound is applied here, so a bonus can never trigger the failure
            // check.
            currentPoints = Mathf.Min(maxPoints, currentPoints);
        }

        /// <summary>
        /// Decreases points by comfort point enum type.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="multipler">One time or depends on situation</param>
        public void DecreasePoints(ComfortPointsType type, float multipler = 1) {
            switch (type) {
                case ComfortPointsType.Doors:
                    currentPoints += doorsPoints.y * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Doors not closed", penalityStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.Crossroad:
                    currentPoints += crossroadPoints.y * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Red lights", penalityStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.Speed:
                    currentPoints += speedPoints.y * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Driving too fast", penalityStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.Sign:
                    currentPoints += signPoints.y * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Missed road sign", penalityStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.Braking:
                    // Returns before the clamp and the failure check, so with tracking off a
                    // Braking call leaves everything unchanged.
                    if (!trackBraking)
                        return;
                    currentPoints += brakingPoints * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Too rapid braking", penalityStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.Crash:
                    // The multiplier is ignored, so each crash costs exactly crashPoints.
                    currentPoints += crashPoints;
                    MessageDisplayManager.Instance.DisplayMessage("Crash", penalityStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.Waypoint:
                    MessageDisplayManager.Instance.DisplayMessage("Late", penalityStyle, 0.1f, 1);
                    // The cast truncates toward zero: a y of -10 with multiplier 1.55 gives -15.5,
                    // which becomes -15.
                    currentPoints += (int)(waypointPoints.y * multipler);
                    break;
                case ComfortPointsType.Seatbelt:
                    currentPoints += seatbeltPoints.y * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Seatbelt", penalityStyle, 0.1f, 1);
                    SeatbeltBonusGranted = true;
                    break;
                case ComfortPointsType.Blinkers:
                    currentPoints += blinkersPoints.y * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Blinkers", penalityStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.DoubleLine:
                    currentPoints += doubleLinePoints * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Double line", penalityStyle, 0.1f, 1);
                    break;
                case ComfortPointsType.HeadLights:
                    currentPoints += headLightsPoints.y * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Headlights", penalityStyle, 0.1f, 1);
                    HeadLightsBonusGranted = true;
                    break;
                case ComfortPointsType.Wipers:
                    currentPoints += wipersPoints.y * multipler;
                    MessageDisplayManager.Instance.DisplayMessage("Wipers", penalityStyle, 0.1f, 1);
                    WipersBonusGranted = true;
                    break;
            }
            // The total is clamped first and then compared. With minPoints 0, a total of 30 and a
            // -40 crash: the total becomes -10, is clamped to 0, and the level fails. Every later
            // penalty while the total sits at minPoints calls PlayEndGameAnimation again.
            currentPoints = Mathf.Max(minPoints, currentPoints);
            if(currentPoints<=minPoints) {
            	GameManager.Instance.PlayEndGameAnimation(GameResult.Failed);
            }
        }

        #region Cutscene for BUS STOP
        /// <summary>
        /// Hides the listed objects when isCutscene is true and shows them when it is false. Empty
        /// slots in the array are skipped.
        /// </summary>
        private void SetupHUDForCutscene(bool isCutscene) {
            for(int i = 0; i < objectsToDisableOnCutScene.Length; ++i) {
                if (objectsToDisableOnCutScene[i] != null) {
                    objectsToDisableOnCutScene[i].SetActive(!isCutscene);
                }
            }
         }

        /// <summary>
        /// The coroutine runs on this component, so StopAllCoroutines in OnVehicleLoaded can cancel
        /// it partway through.
        /// </summary>
        public void StartBussStopCutscene() {
            StartCoroutine(BusStopCutScene());
        }

        private IEnumerator BusStopCutScene() {
	        // The outside camera switches to the manager's bus-stop preset. The cabin camera is
	        // turned by setting angleY to 90.
	        if(CameraSettingsManager.Instance.CurrentCamType == CameraType.Outside) {
	            CameraSettingsManager.Instance.SetCameraForBusStop();
	        }
	        else {
	        	CameraFreeMove.Instance.cabinCamera.angleY = 90;
	        }

            // The active waypoint must be a BusStop; any other waypoint type makes the cast throw.
            // The stop is kept in a local so the same object is reset after the waits.
            BusStop busStop = (BusStop) WaypointManager.Instance.ActiveWaypoint;
            busStop.ActivateNextBusStop();

            SetupHUDForCutscene(true);

            // The HUD stays hidden for 5 seconds of scaled game time.
            yield return new WaitForSeconds(5.0f);

            // Once every waypoint is visited, the game ends with the default result and the engine
            // stops. Otherwise the camera, HUD and door button are brought back.
            if (WaypointManager.Instance.VisitedAll) {
                GameManager.Instance.PlayEndGameAnimation();
                GameManager.Instance.Vehicle.StopEngine();
            }
            else {
            	// The camera type is read again here, after the wait, and the camera is restored
            	// to match the current type.
            	if(CameraSettingsManager.Instance.CurrentCamType == CameraType.Outside) {
                	CameraSettingsManager.Instance.ForceCameraPosition(CameraSettingsManager.Instance.LastOutsideCameraSettings);
                }
                else {
                    CameraFreeMove.Instance.cabinCamera.angleY = 0;
                }

	            // The camera is restored first, and the HUD returns one second later.
	            yield return new WaitForSeconds(1.0f);
	            SetupHUDForCutscene(false);

	            busStop.ResetTargeTime();
	            // Shows the door button that Start and OnVehicleLoaded hide.
	            ChangeDoorButton.gameObject.SetActive(true);
	        }
        }
    #endregion
    }

}
