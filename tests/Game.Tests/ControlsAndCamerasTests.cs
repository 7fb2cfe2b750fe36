using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.VehicleSettings;
using PluginAgents;
using Settings;
using UnityEngine;
using Xunit;
using CameraType = ParkingGame.Cameras.CameraType;

namespace Game.Tests
{
    /// <summary>
    /// The game scene with its cameras and controls; the GUI stands apart at z -100, 72 px a unit.
    /// </summary>
    public class ControlsAndCamerasTests : HostTest
    {
        /// <summary>
        /// These fields are set inside the game scene factory in LoadGame, so they are valid only
        /// after LoadGame has run in the current test.
        /// </summary>
        private GameObject hidden;
        private TranslatePosition marker;
        private InvertJoystickButton joystick;
        private CarCameras carCamera;
        private CabinCamera cabin;
        private Camera mirror;
        private InvertCamera inactiveCamera;

        public override void Dispose()
        {
            // Loading the empty scene and running one frame tears down the game objects, so
            // destroy-time errors are caught by the Host.Exceptions check below.
            UnityEngine.SceneManagement.SceneManager.LoadScene("empty");
            Host.Frame();
            Assert.Empty(Host.Exceptions);
            base.Dispose();
        }

        /// <summary>
        /// Converts GUI units to screen pixels around (640, 360), where the GUI camera centred on x
        /// = y = 0 sees its origin. For example, At(-6, -3) is (640 - 432, 360 - 216) = (208, 144),
        /// the left steer button.
        /// </summary>
        private static Vector2 At(float x, float y) { return new Vector2(640f + 72f * x, 360f + 72f * y); }

        private static GameObject Child(GameObject parent, string name, Vector3 position, params System.Type[] components)
        {
            // SetParent with worldPositionStays false keeps the given position as a local offset
            // from the parent.
            GameObject go = new GameObject(name, components);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = position;
            return go;
        }

        private static GameObject GuiButton(GameObject parent, float x, float y, params System.Type[] components)
        {
            // Every button gets a collider, an ObserverCollider and a Button before any extra
            // component. The world z of -100 puts it 10 units in front of the GUI camera at z
            // -110, nearer than the free-camera surface at z -95, so taps on a button hit the
            // button first.
            GameObject go = Child(parent, "Button", Vector3.zero, typeof(BoxCollider), typeof(ObserverCollider), typeof(Button));
            go.transform.position = new Vector3(x, y, -100f);
            foreach (System.Type type in components) go.AddComponent(type);
            return go;
        }

        private GameManager LoadGame()
        {
            BootToMenu();
            // The car prefab stands in for a real vehicle: a 2 x 1.5 x 4.5 body on the Vehicle
            // layer, two camera points from a proximity sensor each, and a cabin wheel at (-0.35,
            // 1, 0.5) whose local z rotation the first test reads.
            Host.Prefabs["Vehicles/Default"] = car =>
            {
                car.AddComponent<Rigidbody>();
                car.AddComponent<Car>();
                car.AddComponent<Drivetrain>();
                car.AddComponent<TouchScreenCarController>();
                GameObject body = Child(car, "Body", new Vector3(0f, 0.75f, 0f), typeof(BoxCollider));
                body.GetComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4.5f);
                body.layer = LayerMask.NameToLayer("Vehicle");
                // Each sensor object is named after its position. Back sits 2 units behind the car
                // at height 1, and Center sits over the origin. The camera tests look both of them
                // up by name.
                foreach (RelativeCameraPosition point in new[] { RelativeCameraPosition.Back, RelativeCameraPosition.Center })
                    Child(car, point.ToString(), new Vector3(0f, 1f, point == RelativeCameraPosition.Back ? -2f : 0f), typeof(CarProximitySensor)).GetComponent<CarProximitySensor>().relativePosition = point;
                Child(car, "Wheel", new Vector3(-0.35f, 1f, 0.5f), typeof(CabinWheel));
            };
            Host.Scenes["game"] = () =>
            {
                new GameObject("GameManager", typeof(GameManager));
                new GameObject("Loading", typeof(MenuWindow));
                new GameObject("PlayerInput", typeof(PlayerInput));
                new GameObject("FlightManager", typeof(FlightManager));
                // The outside camera carries an InvertCamera like the cabin camera and the
                // inactive one, so the inverse camera button can be seen flipping all three.
                carCamera = new GameObject("CarCamera", typeof(Camera), typeof(InvertCamera), typeof(CarCameras)).GetComponent<CarCameras>();
                new GameObject("CameraSettingsManager", typeof(CameraSettingsManager)).GetComponent<CameraSettingsManager>().carCamera = carCamera;
                GameObject cabinObject = new GameObject("CabinCamera");
                GameObject cabCam = Child(cabinObject, "CabCam", Vector3.zero, typeof(Camera), typeof(InvertCamera));
                mirror = Child(cabinObject, "RightMirror", Vector3.zero, typeof(Camera)).GetComponent<Camera>();
                cabin = cabinObject.AddComponent<CabinCamera>();
                cabin.cabCam = cabCam.transform;
                cabin.mirrorCameras = new CabinCamera.MirrorCameras { rightMirror = mirror };
                hidden = new GameObject("Interior", typeof(DisableInCabin));
                inactiveCamera = new GameObject("InactiveCamera", typeof(Camera), typeof(InvertCamera)).GetComponent<InvertCamera>();
                // Deactivating this camera right away lets the steering test check that inversion
                // also reaches cameras whose object is inactive.
                inactiveCamera.gameObject.SetActive(false);

                GameObject gui = new GameObject("Gui", typeof(Camera), typeof(DragObserver));
                gui.GetComponent<Camera>().orthographic = true;
                gui.transform.position = new Vector3(0f, 0f, -110f);
                // The surface is 17 x 9 units, or 1224 x 648 pixels at 72 px a unit. It sits
                // behind the buttons and catches the drags and pinches used by the free camera
                // test.
                GameObject surface = Child(gui, "FreeCamera", new Vector3(0f, 0f, 15f), typeof(BoxCollider), typeof(ObserverCollider), typeof(CameraFreeMove));
                surface.GetComponent<BoxCollider>().size = new Vector3(17f, 9f, 0.1f);
                GameObject setup = new GameObject("ButtonsSetup");
                GuiButton(setup, 6f, -3f, typeof(GearStick));
                // The left and right steer buttons sit at (-6, -3) and (-4, -3), and the gear
                // stick at (6, -3).
                setup.AddComponent<ButtonSteer>().buttons = new ButtonSteer.Buttons { buttonLeft = GuiButton(setup, -6f, -3f).GetComponent<Button>(), buttonRight = GuiButton(setup, -4f, -3f).GetComponent<Button>() };
                new GameObject("SteeringOptions").AddComponent<SteeringOptionsManager>().steeringSetups = new[] { setup };
                // From left to right along y = 3, the buttons are invert joystick (0), inverse
                // camera (2), cabin view (4) and outside Center view (6).
                GuiButton(gui, 4f, 3f, typeof(CameraPositionCommand)).GetComponent<CameraPositionCommand>().cameraType = CameraType.Cabin;
                GuiButton(gui, 6f, 3f, typeof(CameraPositionCommand)).GetComponent<CameraPositionCommand>().cameraPosition = RelativeCameraPosition.Center;
                GuiButton(gui, 2f, 3f, typeof(InverseCameraCommand));
                joystick = GuiButton(gui, 0f, 3f, typeof(InvertJoystickButton)).GetComponent<InvertJoystickButton>();
                joystick.visON = new GameObject("On");
                joystick.visOFF = new GameObject("Off");
                marker = Child(gui, "Marker", Vector3.zero, typeof(TranslatePosition)).GetComponent<TranslatePosition>();
                marker.guiCam = gui.GetComponent<Camera>();
                // With this offset the marker is expected to sit 2 units above its world target
                // while the outside camera is active.
                marker.targetOffsetOutsideCam = new Vector3(0f, 2f, 0f);
            };
            // The level settings must be in place before the load, because the game scene reads
            // them when it starts.
            GameSettings.Instance.levelSettings.GameMode = GameMode.Beginner;
            GameSettings.Instance.levelSettings.LevelName = "level03";
            GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Baby;
            UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
            // Fails the test if, within the limit of 100, the manager does not appear or the level
            // does not finish loading. The two extra frames let objects created during the load
            // run their first updates.
            Assert.True(Host.RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsLevelLoaded && !UnitySceneManager.IsLoading, 100));
            Host.Frames(2);
            return GameManager.Instance;
        }

        private static void Touch(TouchPhase phase, params Vector2[] positions)
        {
            // Each touch gets as its fingerId the first index of its position in the array, so
            // touches at distinct points get ids 0, 1 and so on. Two frames let the input be read
            // and then acted on.
            Host.SetTouches(System.Array.ConvertAll(positions, p => new Touch { fingerId = System.Array.IndexOf(positions, p), phase = phase, position = p }));
            Host.Frames(2);
        }

        private static void Tap(Vector2 position)
        {
            Touch(TouchPhase.Began, position);
            Touch(TouchPhase.Ended, position);
            // Clearing the touches keeps an Ended touch from being reported again on later frames.
            Host.SetTouches();
        }

        [Fact]
        public void SteerBrakeAndGearControlsDriveTheCarsControllerTheCabinWheelTurnsInCabinViewAndTheInverseCameraButtonReversesSteering()
        {
            GameManager game = LoadGame();
            TouchScreenCarController controller = game.Vehicle.GetComponent<TouchScreenCarController>();
            Transform wheel = game.Vehicle.transform.Find("Wheel");

            // A touch held on the left steer button gives full left steering of -1. The wheel
            // stays at 0 in outside view and is expected to turn to between 30 and 180 degrees
            // within 20 frames after the switch to cabin view.
            Touch(TouchPhase.Began, At(-6f, -3f));
            Assert.Equal(-1f, controller.steering);
            Host.Frames(20);
            Assert.Equal(0f, wheel.localEulerAngles.z);
            CameraSettingsManager.Instance.ChangeCameraType(CameraType.Cabin);
            Host.Frames(20);
            Assert.InRange(wheel.localEulerAngles.z, 30f, 180f);
            Touch(TouchPhase.Ended, At(-6f, -3f));
            Assert.Equal(0f, controller.steering);

            // The brake button is driven through its pointer handlers with null event data, so
            // only the down/up calls matter here. Brake goes to 1 while pressed and back to 0 on
            // release.
            BreakButton brake = new GameObject("Brake", typeof(BreakButton)).GetComponent<BreakButton>();
            brake.OnPointerDown(null);
            Host.Frame();
            Assert.Equal(1f, controller.brake);
            brake.OnPointerUp(null);
            Host.Frame();
            Assert.Equal(0f, controller.brake);

            // The gear starts at the automatic target. One tap on the gear stick should move both
            // the controller's target and the drivetrain's gear to reverse.
            Assert.Equal(controller.targetAutomaticValue, controller.inputTargetGear);
            Tap(At(6f, -3f));
            Assert.Equal(controller.targetReverseValue, controller.inputTargetGear);
            Assert.Equal(game.Vehicle.GetComponent<Drivetrain>().firstReverse, game.Vehicle.GetComponent<Drivetrain>().gear);

            // After the inverse camera button, all three cameras report invert. The inactive
            // camera's projection maps +x to -x, which mirrors the view. The same left steer touch
            // now gives +1 instead of -1.
            Tap(At(2f, 3f));
            Assert.True(carCamera.GetComponent<InvertCamera>().invert && cabin.cabCam.GetComponent<InvertCamera>().invert && inactiveCamera.invert);
            Assert.Equal(-1f, inactiveCamera.GetComponent<Camera>().projectionMatrix.MultiplyPoint(Vector3.right).x);
            Touch(TouchPhase.Began, At(-6f, -3f));
            Assert.Equal(1f, controller.steering);
        }

        [Fact]
        public void CameraButtonsSwitchToTheCabinPlacedFromTheVehicleSettingsAndBack()
        {
            GameManager game = LoadGame();
            // At load the outside camera targets the Back point at a distance of 10, the interior
            // is shown and the cabin camera is off.
            Transform back = game.Vehicle.transform.Find("Back");
            Assert.Equal(back, carCamera.target);
            Assert.Equal(10f, Vector3.Distance(carCamera.transform.position, back.position), 3);
            Assert.True(carCamera.camera.enabled && hidden.activeSelf);
            Assert.False(cabin.camera.enabled);

            // The cabin button is expected to enable the cabin and mirror cameras, hide the
            // DisableInCabin object and parent the cabin rig to the car. It should also place the
            // cab camera and the right mirror at the positions the vehicle settings give for this
            // car.
            Tap(At(4f, 3f));
            Assert.Equal(CameraType.Cabin, CameraSettingsManager.Instance.CurrentCamType);
            Assert.True(cabin.camera.enabled && mirror.enabled);
            Assert.False(carCamera.camera.enabled || hidden.activeSelf);
            Assert.Equal(game.Vehicle.transform, cabin.transform.parent);
            Assert.Equal(new Vector3(-0.35f, 1.15f, 0.1f), cabin.cabCam.localPosition);
            Assert.Equal(new Vector3(0.95f, 1f, 0.6f), mirror.transform.localPosition);

            // The Center button returns to the outside camera, now aimed at the Center point, and
            // shows the interior again.
            Tap(At(6f, 3f));
            Assert.Equal(CameraType.Outside, CameraSettingsManager.Instance.CurrentCamType);
            Assert.Equal(game.Vehicle.transform.Find("Center"), carCamera.target);
            Assert.True(carCamera.camera.enabled && hidden.activeSelf);
        }

        [Fact]
        public void TheMarkerStaysOverItsTargetAsTheActiveCameraSeesIt()
        {
            GameManager game = LoadGame();
            marker.worldTarget = game.Vehicle.transform;
            Host.Frames(2);
            // The check projects the target plus the 2-unit offset through the car camera and the
            // marker through the GUI camera, and requires both to land on the same screen x and y
            // to 2 decimal places.
            Vector3 seen = carCamera.camera.WorldToScreenPoint(game.Vehicle.transform.position + new Vector3(0f, 2f, 0f));
            Vector3 shown = marker.guiCam.WorldToScreenPoint(marker.transform.position);
            Assert.Equal(seen.x, shown.x, 2);
            Assert.Equal(seen.y, shown.y, 2);

            // Switching to the cabin view is expected to point the marker at the cabin camera as
            // its world camera.
            CameraSettingsManager.Instance.ChangeCameraType(CameraType.Cabin);
            Assert.Equal(cabin.camera, marker.worldCam);
        }

        [Fact]
        public void ADragInFreeModeTurnsTheOutsideCameraAndAPinchMovesItAway()
        {
            LoadGame();
            float yaw = carCamera.yawAngle, pitch = carCamera.pitchAngle;
            // A one-finger drag of 72 px right and 36 px up over the free-camera surface switches
            // the position to Free. It is expected to add 10/3 degrees of yaw and remove 5/3
            // degrees of pitch, which is 10/3 degrees per 72 px on both axes.
            Touch(TouchPhase.Began, At(0f, 0f));
            Touch(TouchPhase.Moved, At(1f, 0.5f));
            Assert.Equal(RelativeCameraPosition.Free, CameraSettingsManager.Instance.CurrentCameraPosition);
            Assert.Equal(yaw + 10f / 3f, carCamera.yawAngle, 3);
            Assert.Equal(pitch - 5f / 3f, carCamera.pitchAngle, 3);
            Touch(TouchPhase.Ended, At(1f, 0.5f));

            // A pinch whose fingers start 6 units apart and close to 2 units apart should push the
            // camera out past its starting distance of 10.
            Touch(TouchPhase.Began, At(-3f, 0f), At(3f, 0f));
            Touch(TouchPhase.Moved, At(-2f, 0f), At(2f, 0f));
            Touch(TouchPhase.Moved, At(-1f, 0f), At(1f, 0f));
            Assert.True(carCamera.distance > 10f);
        }

        [Fact]
        public void CameraZonesClampThePitchAndDistanceAndSetTheModeWhileTheCarIsInsideAndRestoreThemAfter()
        {
            GameManager game = LoadGame();
            // The test first picks the Center position and sets pitch 40 and WorldRelative mode,
            // so it can tell what a zone overrides and what is brought back.
            Tap(At(6f, 3f));
            carCamera.pitchAngle = 40f;
            carCamera.cameraMode = CarCameras.CameraMode.WorldRelative;

            // At (0, 0, 15) the level is expected to force pitch 15, distance 6 and the Back
            // position. It should also refuse a request for Center while the car stays there.
            game.Vehicle.transform.position = new Vector3(0f, 0f, 15f);
            Host.Frames(2);
            Assert.Equal(15f, carCamera.pitchAngle);
            Assert.Equal(6f, carCamera.distance);
            Assert.Equal(RelativeCameraPosition.Back, CameraSettingsManager.Instance.CurrentCameraPosition);
            CameraSettingsManager.Instance.SetCameraPosition(RelativeCameraPosition.Center);
            Assert.Equal(RelativeCameraPosition.Back, CameraSettingsManager.Instance.CurrentCameraPosition);

            // Moving the car to (0, 0, 30) is expected to restore pitch 40, distance 10 and the
            // Center position, with the mode now TargetRelative. At (30, 0, 0) the mode is
            // expected to be WorldRelative again.
            game.Vehicle.transform.position = new Vector3(0f, 0f, 30f);
            Host.Frames(2);
            Assert.Equal(40f, carCamera.pitchAngle);
            Assert.Equal(10f, carCamera.distance);
            Assert.Equal(RelativeCameraPosition.Center, CameraSettingsManager.Instance.CurrentCameraPosition);
            Assert.Equal(CarCameras.CameraMode.TargetRelative, carCamera.cameraMode);

            game.Vehicle.transform.position = new Vector3(30f, 0f, 0f);
            Host.Frames(2);
            Assert.Equal(CarCameras.CameraMode.WorldRelative, carCamera.cameraMode);
        }

        [Fact]
        public void TheInvertJoystickButtonStoresTheChoiceAndFollowsTheFlightManager()
        {
            LoadGame();
            // The choice is stored in the remote prefs key invertInput as 0 or 1. The check
            // confirms that a tap writes it, and that a change made straight on FlightManager also
            // writes it and updates the button's On/Off visuals.
            Assert.Equal(0, RemotePrefsAgent.GetInt("invertInput"));
            Tap(At(0f, 3f));
            Assert.Equal(1, RemotePrefsAgent.GetInt("invertInput"));
            Assert.True(joystick.visON.activeSelf && FlightManager.Instance.InvertInputMode);
            FlightManager.Instance.SetInvertInputMode(false);
            Assert.Equal(0, RemotePrefsAgent.GetInt("invertInput"));
            Assert.True(joystick.visOFF.activeSelf);
        }

        [Fact]
        public void VehicleSettingsComeFromTheDifficultysFileElseFromBabysElseFromTheDefaults()
        {
            // The manager is used without loading a scene, through its Instance alone.
            VehicleSettingsManager manager = VehicleSettingsManager.Instance;
            Assert.Equal(new Vector3(-0.5f, 2.4f, 2.6f), manager.LoadVehicleSettings(GameDifficulty.Baby, VehicleType.Truck).CameraSettings.CabCameraPlacement.CabSensorOffset.Position);
            Assert.Equal(12f, manager.LoadVehicleSettings(GameDifficulty.Kids, VehicleType.Truck).CameraSettings.CabCameraPlacement.CabSensorOffset.Rotation.x);
            // With the third argument false the Kids truck settings come back null. So the values
            // read for Kids at the line above are expected to come through the Baby fallback. Fun
            // with Bus finds neither file, and the defaults give no mirrors and a zero mirror
            // placement.
            Assert.Null(manager.LoadVehicleSettings(GameDifficulty.Kids, VehicleType.Truck, false));
            VehicleSettingsData defaults = manager.LoadVehicleSettings(GameDifficulty.Fun, VehicleType.Bus);
            Assert.False(defaults.CameraSettings.UseMirrors);
            Assert.Equal(Vector3.zero, defaults.CameraSettings.CabCameraPlacement.MirrorPlacementMiddle.Position);
        }

        [Fact]
        public void TheSettingsProcessorLoadsASetupIntoTheCarAndLeavesNoSetupOnIt()
        {
            CarDynamics car = new GameObject("Car", typeof(CarDynamics)).GetComponent<CarDynamics>();
            // The setup string is expected to end up in the car's setupData, with no Setup
            // component left on the car afterwards.
            new UnityCarSettingsProcessor().LoadSetting("mass=1200", car);
            Assert.Equal("mass=1200", car.setupData);
            Assert.Null(car.GetComponent<Setup>());
        }
    }
}
