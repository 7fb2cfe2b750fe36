/*
 * Unit tests that build the garage menu scene from plain GameObjects inside a host and drive it
 * with button presses, an Escape key press and synthetic touches. BuildGarageScene registers a
 * factory for the "menu" scene that creates the objects and stores them in the test's fields, then
 * boots to the menu and runs one frame. The tests act through Press, Drag and Turn, and read
 * vehicle visibility, material colours, transforms and the garage config read back from its file.
 * The upgrade tests instead load the game scene with a truck prefab and trailer, or use the config
 * alone, to check upgrade levels and the setup strings applied.
 */
using System.Linq;
using Garage;
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The garage as the menu scene holds it: the GarageManager with its next and previous buttons,
    /// the vehicles, the paint list with its indicator, the turntable that turns the platform and
    /// zooms the outside camera, and the "Garage" window.
    /// </summary>
    public class GarageTests : HostTest
    {
        /// <summary>
        /// Half of a 1280 by 720 screen; drag touches keep its y and move only along x from its x.
        /// </summary>
        private static readonly Vector2 center = new Vector2(640f, 360f);

        /// <summary>
        /// These fields are assigned inside the scene factory, so every load of "menu" replaces
        /// them with the new scene's objects; the first test's checks after reloading the scene
        /// depend on that.
        /// </summary>
        private GarageManager manager;
        private GarageVehicle car;
        private GarageVehicle truck;
        private GarageColor[] colors;
        private GameObjectAnimation indicator;
        private Camera outsideCamera;
        private Transform platform;
        private GameObject backgrounds;

        private void BuildGarageScene()
        {
            Host.Scenes["menu"] = () =>
            {
                new GameObject("MainMenu", typeof(MenuWindow));
                new GameObject("Garage", typeof(MenuWindow));
                backgrounds = new GameObject("Backgrounds");
                // An orthographic camera at z -10 looking at the origin, where the turntable's
                // collider sits for the drag tests.
                GameObject guiCamera = new GameObject("GuiCamera", typeof(Camera), typeof(DragObserver));
                guiCamera.GetComponent<Camera>().orthographic = true;
                guiCamera.transform.position = new Vector3(0f, 0f, -10f);

                manager = new GameObject("GarageManager").AddComponent<GarageManager>();
                manager.colorPicker = true;
                // Both buttons sit at y 100, away from the turntable box at the origin, and are
                // clicked only through Press.
                manager.switchCarNextButton = OffScreenButton("Next");
                manager.switchCarPreviousButton = OffScreenButton("Previous");

                GameObject vehicles = new GameObject("Vehicles", typeof(GarageVehiclesList));
                // List order matters: the car is created first and is the one shown when the
                // garage opens. Its camera z of -5 differs from the truck's -8, so the outside
                // camera's position reveals which vehicle it followed.
                car = Vehicle(vehicles, VehicleType.Default, -5f);
                truck = Vehicle(vehicles, VehicleType.Truck, -8f);

                GarageColorsList colorsList = new GameObject("Colors", typeof(GarageColorsList)).GetComponent<GarageColorsList>();
                // The index of each colour is the colour id the config saves: 0 white, 1 red, 2
                // blue. Buttons sit 2 units apart, so blue's button is at x 4.
                colors = new[] { Color.white, Color.red, Color.blue }.Select((color, i) =>
                {
                    GameObject button = OffScreenButton("Color" + i).gameObject;
                    button.transform.SetParent(colorsList.transform, false);
                    button.transform.localPosition = new Vector3(2f * i, 100f, 0f);
                    button.AddComponent<exSprite>().color = color;
                    return button.AddComponent<GarageColor>();
                }).ToArray();
                // The indicator keeps its z of -1; the first test expects it at the chosen
                // button's x and y, giving (4, 100, -1) for blue.
                indicator = Tween(new GameObject("ColorIndicator"));
                indicator.transform.position = new Vector3(0f, 100f, -1f);
                colorsList.currentColorIndicatorAnimation = indicator;

                platform = new GameObject("Platform").transform;
                outsideCamera = new GameObject("OutsideCamera", typeof(Camera)).GetComponent<Camera>();
                // The outside camera gets its own animation, and its local position is expected to
                // reach (0, 0, cameraZPos) of the shown vehicle.
                Tween(outsideCamera.gameObject);
                // A 20 by 12 box that the drag touches at the screen centre are expected to reach;
                // its GarageRotation turns the platform transform.
                GameObject turntable = new GameObject("Turntable", typeof(BoxCollider), typeof(ObserverCollider));
                turntable.GetComponent<BoxCollider>().size = new Vector3(20f, 12f, 1f);
                GarageRotation rotation = turntable.AddComponent<GarageRotation>();
                rotation.rotableObject = GarageRotation.RotableObjects.Platform;
                rotation.platformParent = platform;
                rotation.outsideCamera = outsideCamera;
            };
            BootToMenu();
            Host.Frame();
        }

        private static Button OffScreenButton(string name)
        {
            GameObject go = new GameObject(name, typeof(BoxCollider), typeof(ObserverCollider), typeof(Button));
            go.transform.position = new Vector3(0f, 100f, 0f);
            return go.GetComponent<Button>();
        }

        /// <summary>
        /// Garage and gameplay bodywork get separate materials so the first test can tell a colour
        /// shown in the garage (blue) from the one used in play (still green).
        /// </summary>
        private static GarageVehicle Vehicle(GameObject list, VehicleType type, float cameraZPos)
        {
            GarageVehicle vehicle = new GameObject(type.ToString()).AddComponent<GarageVehicle>();
            vehicle.transform.SetParent(list.transform, false);
            vehicle.vehicleType = type;
            vehicle.cameraZPos = cameraZPos;
            vehicle.defaultColor = Color.green;
            vehicle.bodyworkGarage = new Material(Shader.Find("Bodywork"));
            vehicle.bodyworkGameplay = new Material(Shader.Find("Bodywork"));
            return vehicle;
        }

        /// <summary>
        /// An animation lasting 0.1 s with one used entry and empty sprite and font lists.
        /// </summary>
        private static GameObjectAnimation Tween(GameObject go)
        {
            GameObjectAnimation animation = go.AddComponent<GameObjectAnimation>();
            animation.animationTime = 0.1f;
            animation.animationData = new[] { new AnimationData { isUsed = true } };
            animation.sprites = new exSprite[0];
            animation.spriteFonts = new exSpriteFont[0];
            return animation;
        }

        /// <summary>
        /// Calls down then up directly, with no touch or collider, so it works even on a hidden
        /// button, as the non-cyclic test relies on.
        /// </summary>
        private static void Press(Component button)
        {
            button.GetComponent<Button>().OnButtonDown();
            button.GetComponent<Button>().OnButtonUp();
        }

        [Fact]
        public void NextAndAColourAreShownAndKeptWhenTheGarageClosesAndTheNextStartShowsThem()
        {
            BuildGarageScene();
            // Opening the garage hides the backgrounds and shows the first vehicle in its default
            // green.
            MenuManager.Instance.OpenMenu("Garage", false);
            Assert.False(backgrounds.activeSelf);
            Assert.True(car.gameObject.activeSelf && !truck.gameObject.activeSelf);
            Assert.Equal(Color.green, car.bodyworkGarage.color);

            GarageVehicle changed = null;
            // The handler records the last vehicle the manager reports as switched to.
            manager.GarageVehicleChanged += vehicle => changed = vehicle;
            Press(manager.switchCarNextButton);
            Assert.Same(truck, changed);
            Assert.True(truck.gameObject.activeSelf && !car.gameObject.activeSelf);

            Press(colors[2]);
            // Ten frames leave the indicator and camera animations time to finish before their end
            // positions are checked.
            Host.Frames(10);
            Assert.Equal(Color.blue, truck.bodyworkGarage.color);
            Assert.Equal(Color.green, truck.bodyworkGameplay.color);
            Assert.Equal(new Vector3(4f, 100f, -1f), indicator.transform.position);
            Assert.Equal(new Vector3(0f, 0f, -8f), outsideCamera.transform.localPosition);

            // Escape is expected to close the garage and save; a fresh GarageConfigDataManager
            // then reads the file rather than the instance's memory.
            Host.PressKey(KeyCode.Escape);
            Host.Frame();
            GarageConfig saved = new GarageConfigDataManager().LoadGarageConfig();
            Assert.Equal(VehicleType.Truck, saved.CurrentVehicleType);
            Assert.Equal(2, saved.GetSerializableParameters(VehicleType.Truck).currentColorID);
            Assert.Equal(0, saved.GetSerializableParameters(VehicleType.Default).currentColorID);
            MenuManager.Instance.OpenMenu("MainMenu", false);
            Assert.True(backgrounds.activeSelf);

            // The next start: the config read from its file, the garage built anew.
            GarageConfigDataManager.Instance.LoadGarageConfig();
            // The reload runs the scene factory again, so car, truck and the others now refer to
            // new objects that must pick up the saved truck and blue.
            UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
            Host.Frames(2);
            Assert.True(truck.gameObject.activeSelf && !car.gameObject.activeSelf);
            Assert.Equal(Color.blue, truck.bodyworkGarage.color);
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>Degrees the platform turned (about the down axis) during the frames.</summary>
        private float Turn(int frames)
        {
            // DeltaAngle(after, before) is positive when the y angle falls. Before 1 and after
            // 359.5 gives 1.5, so wrapping past 0 still counts as a small turn.
            float before = platform.localEulerAngles.y;
            Host.Frames(frames);
            return Mathf.DeltaAngle(platform.localEulerAngles.y, before);
        }

        private float Drag(TouchPhase phase, float x, int frames)
        {
            // One finger, id 0, at the given x on the screen's middle row, held for the given
            // frames.
            Host.SetTouches(new Touch { fingerId = 0, phase = phase, position = new Vector2(x, center.y) });
            return Turn(frames);
        }

        [Fact]
        public void ThePlatformTurnsByItselfAndFollowsADragThenEasesBack()
        {
            BuildGarageScene();
            // The platform turns by itself at about 0.15 degrees a frame: 10 frames give 1.5.
            Assert.InRange(Turn(10), 1.49f, 1.51f);

            Drag(TouchPhase.Began, center.x, 1);
            float turned = 0f;
            // Moving right 40 pixels a frame for five frames must turn it more than 4 degrees,
            // well above the idle 0.75.
            for (int i = 1; i <= 5; i++)
                turned += Drag(TouchPhase.Moved, center.x + 40f * i, 1);
            Assert.True(turned > 4f, "turned " + turned);
            // Ten steps back left take x from +200 to -200, so the next step to -240 keeps moving
            // left and must turn it the other way, below -1.
            for (int i = 1; i <= 10; i++)
                Drag(TouchPhase.Moved, center.x + 200f - 40f * i, 1);
            Assert.True(Drag(TouchPhase.Moved, center.x - 240f, 1) < -1f);
            // After 30 frames of holding still the drag's turn has died out: one more held frame
            // turns it between -0.01 and 0.
            Drag(TouchPhase.Stationary, center.x - 240f, 30);
            Assert.InRange(Drag(TouchPhase.Stationary, center.x - 240f, 1), -0.01f, 0f);

            Drag(TouchPhase.Ended, center.x - 240f, 1);
            Host.SetTouches();
            // Once released it eases back toward the idle rate: the average over 200 frames lies
            // between 0.1 and 0.15, and a single frame then turns 0.15 again.
            Assert.InRange(Turn(200) / 200f, 0.1f, 0.15f);
            Assert.InRange(Turn(1), 0.149f, 0.151f);
        }
    
        [Fact]
        public void ACyclicListWrapsAnotherHidesItsButtonsAtItsEndsAndTheLevelsVehicleIsShown()
        {
            BuildGarageScene();
            // The list starts cyclic: going back from the first vehicle wraps to the last, and
            // forward from the last wraps to the first.
            Press(manager.switchCarPreviousButton);
            Assert.True(truck.gameObject.activeSelf && !car.gameObject.activeSelf);
            Press(manager.switchCarNextButton);
            Assert.True(car.gameObject.activeSelf && !truck.gameObject.activeSelf);

            // Without wrapping, reaching the last vehicle hides Next and the first hides Previous.
            // Pressing the hidden Next still leaves the truck.
            manager.cyclicList = false;
            Press(manager.switchCarNextButton);
            Assert.True(truck.gameObject.activeSelf);
            Assert.False(manager.switchCarNextButton.gameObject.activeSelf);
            Assert.True(manager.switchCarPreviousButton.gameObject.activeSelf);
            Press(manager.switchCarNextButton);
            Assert.True(truck.gameObject.activeSelf);
            Press(manager.switchCarPreviousButton);
            Assert.True(car.gameObject.activeSelf);
            Assert.False(manager.switchCarPreviousButton.gameObject.activeSelf);

            // Setting the level's vehicle type shows that vehicle at once; a type with no vehicle
            // in the list (Bus) leaves the truck shown.
            GameSettings.Instance.levelSettings.VehicleType = VehicleType.Truck;
            Assert.True(truck.gameObject.activeSelf && !car.gameObject.activeSelf);
            GameSettings.Instance.levelSettings.VehicleType = VehicleType.Bus;
            Assert.True(truck.gameObject.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnUpgradeRaisesTheSavedLevelAndLoadsItsSettingsIntoTheTruckAndItsTrailer()
        {
            // The truck prefab gets a physics body, dynamics and a trailer child with its own
            // dynamics, so both receive setup data.
            Host.Prefabs["Vehicles/Truck"] = truck =>
            {
                truck.AddComponent<Rigidbody>();
                truck.AddComponent<CarDynamics>();
                truck.AddComponent<Car>();
                new GameObject("Trailer", typeof(Rigidbody), typeof(CarDynamics), typeof(Trailer)).transform.SetParent(truck.transform, false);
            };
            Host.Scenes["game"] = () => new GameObject("GameManager", typeof(GameManager));
            BootToMenu();
            GameSettings.Instance.levelSettings.GameMode = GameMode.Extreme;
            GameSettings.Instance.levelSettings.LevelName = "level01";
            UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
            // Waits up to 100 frames for the level to finish loading before reading the vehicle
            // and its first trailer.
            Assert.True(Host.RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsLevelLoaded && !UnitySceneManager.IsLoading, 100));
            CarDynamics truckDynamics = GameManager.Instance.Vehicle.GetComponent<CarDynamics>();
            CarDynamics trailerDynamics = GameManager.Instance.Trailers[0].GetComponent<CarDynamics>();

            // At upgrade level 0 loading the settings leaves the truck's setup data empty.
            GarageUpgrades.LoadUpgradedUnityCarSettings(VehicleType.Truck);
            Assert.Empty(truckDynamics.setupData);
            Assert.True(GarageUpgrades.UpgradeVehicle(VehicleType.Truck));
            // The raised level is read back from the file to show it was saved.
            Assert.Equal(1, new GarageConfigDataManager().LoadGarageConfig().GetSerializableParameters(VehicleType.Truck).upgradeLevel);
            GarageUpgrades.LoadUpgradedUnityCarSettings(VehicleType.Truck);
            Assert.Equal("maxPower=330\nmaxTorque=1500\n", truckDynamics.setupData);
            Assert.Equal("brakeTorque=2600\n", trailerDynamics.setupData);
            // Applying the settings fills setupData on the dynamics and leaves no Setup component
            // behind on the truck.
            Assert.Null(truckDynamics.GetComponent<Setup>());

            // Settings without a trailer file leave the trailer as it is.
            GarageUpgrades.LoadUpgradedUnityCarSettings(VehicleType.Default, 2);
            Assert.Equal("maxPower=160\nmaxTorque=240\n", truckDynamics.setupData);
            Assert.Equal("brakeTorque=2600\n", trailerDynamics.setupData);
        }

        [Fact]
        public void UpgradesStopAtTheLevelsShippedAndDowngradesAtStock()
        {
            // Maximum levels come from the config: 2 for the truck, 0 for the bus, so the bus
            // can't be upgraded at all.
            Assert.Equal(2, GarageConfigDataManager.Instance.Config.GetSerializableParameters(VehicleType.Truck).maxUpgradeLevel);
            Assert.Equal(0, GarageConfigDataManager.Instance.Config.GetSerializableParameters(VehicleType.Bus).maxUpgradeLevel);
            Assert.False(GarageUpgrades.UpgradeVehicle(VehicleType.Bus));

            Assert.True(GarageUpgrades.UpgradeVehicle(VehicleType.Truck));
            Assert.True(GarageUpgrades.UpgradeVehicle(VehicleType.Truck));
            // The third upgrade is refused at the maximum of 2, and the saved level stays 2.
            Assert.False(GarageUpgrades.UpgradeVehicle(VehicleType.Truck));
            Assert.Equal(2, new GarageConfigDataManager().LoadGarageConfig().GetSerializableParameters(VehicleType.Truck).upgradeLevel);

            Assert.True(GarageUpgrades.DowngradeVehicle(VehicleType.Truck));
            Assert.True(GarageUpgrades.DowngradeVehicle(VehicleType.Truck));
            // Downgrading stops at 0; the refused call leaves the saved level at 0.
            Assert.False(GarageUpgrades.DowngradeVehicle(VehicleType.Truck));
            Assert.Equal(0, new GarageConfigDataManager().LoadGarageConfig().GetSerializableParameters(VehicleType.Truck).upgradeLevel);
        }
    }
}
