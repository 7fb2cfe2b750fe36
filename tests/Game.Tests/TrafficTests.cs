/*
 * Runs the traffic level under the test host and steps it frame by frame to check how traffic cars
 * drive, wait at lights and crossroads, crash and reset. LoadTrafficLevel must come first in each
 * test: it boots to the menu, registers builders for the prefabs and the game scene, sets the
 * level settings, and waits until the traffic manager and all four traffic cars exist. Tests then
 * pick cars by their spawn point with CarAt and assert on positions, speeds, lamps and light state
 * as frames run. Dispose loads an empty scene so the next test starts without this level's
 * objects.
 */
using System.Linq;
using ParkingGame.Gameplay;
using ParkingGame.Traffic;
using ParkingGame.Traffic_v2;
using Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TrafficTests : HostTest
    {
        /// <summary>
        /// Runs one frame after LoadScene because a Unity scene load only completes on a later
        /// frame; base cleanup then runs with the level's objects already gone.
        /// </summary>
        public override void Dispose()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("empty");
            Host.Frame();
            base.Dispose();
        }

        /// <summary>
        /// SetParent with worldPositionStays false and then localPosition put the child relative to
        /// its parent, so Approach's z of -6 places a zone 6 units behind the crossroad's own
        /// origin wherever the level puts it.
        /// </summary>
        private static GameObject Child(GameObject parent, string name, Vector3 position, params System.Type[] components)
        {
            GameObject child = new GameObject(name, components);
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = position;
            return child;
        }

        /// <summary>
        /// A fresh MeshRenderer child at the parent's origin, in a one-element array because the
        /// light fields take arrays. The traffic car fields take element 0, and each call builds a
        /// separate lamp.
        /// </summary>
        private static Renderer[] Lamp(GameObject parent)
        {
            return new Renderer[] { Child(parent, "Lamp", Vector3.zero, typeof(MeshRenderer)).GetComponent<MeshRenderer>() };
        }

        /// <summary>
        /// One stop zone for path 2: a box 8 wide, 3 high and 2 deep whose centre sits 1.5 up so it
        /// stands on the ground. The two calls in the light prefab put zones at z -6 and z 6,
        /// turned 180 and 0 degrees, so each side of the crossroad has one.
        /// </summary>
        private static TrafficLightCrossroadHelper Approach(GameObject crossroad, string name, float z, float yaw)
        {
            GameObject zone = Child(crossroad, name, new Vector3(0f, 1.5f, z), typeof(BoxCollider), typeof(TrafficLightCrossroadHelper), typeof(TrafficCrossroadCollider));
            // Both crossroad prefabs put their zones on the Crossroad layer.
            zone.layer = LayerMask.NameToLayer("Crossroad");
            zone.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
            zone.GetComponent<BoxCollider>().size = new Vector3(8f, 3f, 2f);
            // Both zones serve path 2, the path of the car the first test follows; path 1 has no
            // zones here.
            zone.GetComponent<TrafficLightCrossroadHelper>().pathNo = 2;
            return zone.GetComponent<TrafficLightCrossroadHelper>();
        }

        /// <summary>
        /// The prefabs as the project holds them: the player's car; the light crossroad with a
        /// stop line on each side of path 2 and its lamps; the plain crossroad's zone; the traffic
        /// car with its body, wheels, wheel colliders and lights.
        /// </summary>
        private static void AddPrefabs()
        {
            // Each builder receives the instantiated object and adds its parts. The player's car
            // gets a Body box on the Vehicle layer; the crash in the first test is built from that
            // collider.
            Host.Prefabs["Vehicles/Default"] = car =>
            {
                car.AddComponent<Rigidbody>();
                Child(car, "Body", new Vector3(0f, 0.75f, 0f), typeof(BoxCollider)).layer = LayerMask.NameToLayer("Vehicle");
                car.AddComponent<Car>();
            };
            // Six single-lamp arrays, one per colour and path. The tests read the colours through
            // path2redSceneMaterial and the other SceneMaterial fields, not through these
            // renderers.
            Host.Prefabs["LevelElements/ParkingGame.Traffic.TrafficLightCrossroad"] = crossroad =>
            {
                TrafficLightCrossroad lights = crossroad.AddComponent<TrafficLightCrossroad>();
                lights.crossroadHelpers = new[] { Approach(crossroad, "1", -6f, 180f), Approach(crossroad, "2", 6f, 0f) };
                lights.transToSave = new Transform[0];
                lights.path1green = Lamp(crossroad);
                lights.path1orange = Lamp(crossroad);
                lights.path1red = Lamp(crossroad);
                lights.path2green = Lamp(crossroad);
                lights.path2orange = Lamp(crossroad);
                lights.path2red = Lamp(crossroad);
            };
            // The plain crossroad is only a box collider on the Crossroad layer with the crossroad
            // and collider behaviours; it has no lamps or path numbers.
            Host.Prefabs["LevelElements/ParkingGame.Traffic.TrafficCrossroad"] = crossroad =>
            {
                crossroad.AddComponent<BoxCollider>();
                crossroad.AddComponent<TrafficCrossroad>();
                crossroad.AddComponent<TrafficCrossroadCollider>();
                crossroad.layer = LayerMask.NameToLayer("Crossroad");
            };
            // The traffic car starts kinematic so it moves by script. The first test asserts that
            // a crash makes it non-kinematic and a restart makes it kinematic again.
            Host.Prefabs["TrafficVehicles/Car"] = car =>
            {
                car.AddComponent<Rigidbody>().isKinematic = true;
                GameObject model = Child(car, "Model", Vector3.zero, typeof(TrafficCarBody));
                GameObject body = Child(model, "Body", Vector3.zero, typeof(BoxCollider));
                body.layer = LayerMask.NameToLayer("TrafficCar");
                body.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
                // A body of 2 by 2 by 4.5 with its centre 1 up, so it spans 0 to 2 in height, on
                // the TrafficCar layer that the second test's post also uses.
                body.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 4.5f);
                // Wheel places at ±0.8 across and ±1.4 along, 0.4 up; with the 0.4 radius below,
                // each wheel's lowest point is at height 0.
                Vector3[] places = { new Vector3(-0.8f, 0.4f, 1.4f), new Vector3(0.8f, 0.4f, 1.4f), new Vector3(-0.8f, 0.4f, -1.4f), new Vector3(0.8f, 0.4f, -1.4f) };
                // The visual wheels are created at the model's origin, not at the places. The
                // first test asserts that after some frames wheel 0 stands exactly on its
                // collider, so the visual update must move them.
                Transform[] wheels = places.Select(place => Child(model, "Wheel", Vector3.zero).transform).ToArray();
                foreach (Vector3 place in places)
                    Child(car, "WheelCollider", place, typeof(WheelCollider)).GetComponent<WheelCollider>().radius = 0.4f;

                TrafficCarBehaviour behaviour = car.AddComponent<TrafficCarBehaviour>();
                behaviour.modelTransform = model.transform;
                behaviour.allWheelsTransform = wheels;
                // Three separate Lamp calls give the left blinker, right blinker and stop lamp
                // their own renderers, so the tests can check each one's enabled flag on its own.
                behaviour.blinkerL = Lamp(car)[0];
                behaviour.blinkerR = Lamp(car)[0];
                behaviour.stopLight = Lamp(car)[0];
                // The visual update's lights are empty children; the tests watch their activeSelf
                // to see blinking and braking.
                TrafficCarVisualUpdate visual = car.AddComponent<TrafficCarVisualUpdate>();
                visual.leftLight = Child(car, "LeftLight", Vector3.zero);
                visual.rightLight = Child(car, "RightLight", Vector3.zero);
                visual.stopLights = Child(car, "StopLights", Vector3.zero);
                visual.wheelTransforms = wheels.ToList();
            };
        }

        /// <summary>
        /// Boots, then loads the game scene (with its rewind recorder) for the traffic level.
        /// </summary>
        private static GameManager LoadTrafficLevel()
        {
            // The order matters: booting comes first, and the prefab and scene builders must be
            // registered before the game scene loads, because the level is built from them.
            BootToMenu();
            AddPrefabs();
            Host.Scenes["game"] = () =>
            {
                new GameObject("GameManager", typeof(GameManager));
                new GameObject("GameStateRecorder", typeof(GameStateRecorder));
                new GameObject("Loading", typeof(MenuWindow));
            };
            // Advanced mode, level03 and Kids difficulty pick the level whose four traffic cars
            // CarAt expects at (40,-20), (-40,-10), (-40,-25) and (-70,20).
            GameSettings.Instance.levelSettings.GameMode = GameMode.Advanced;
            GameSettings.Instance.levelSettings.LevelName = "level03";
            GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Kids;
            UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
            // Gives the load up to 100 frames to create the traffic manager and exactly four
            // traffic cars; a failed wait fails the test here.
            Assert.True(Host.RunUntil(() => TrafficManager.Instance != null && Object.FindObjectsOfType<TrafficCarBehaviour>().Length == 4, 100));
            return GameManager.Instance;
        }

        private static TrafficCarBehaviour CarAt(float x, float z)
        {
            // Single throws unless exactly one car lies within 1 unit of (x, 0, z), so every spawn
            // point the tests name must hold one car.
            return Object.FindObjectsOfType<TrafficCarBehaviour>().Single(car => Vector3.Distance(car.transform.position, new Vector3(x, 0f, z)) < 1f);
        }

        [Fact]
        public void ACarDrivesItsPathWaitsAtTheRedLightGoesOnGreenAndCrashesWithItsHazardsOn()
        {
            GameManager game = LoadTrafficLevel();
            TrafficLightCrossroad lights = Object.FindObjectOfType<TrafficLightCrossroad>();
            TrafficCarBehaviour car = CarAt(40f, -20f);
            TrafficCarVisualUpdate visual = car.GetComponent<TrafficCarVisualUpdate>();
            // An exact match: before the player moves, the car has not left its spawn point.
            Assert.Equal(new Vector3(40f, 0f, -20f), car.transform.position);
            // The player drives off: the run's clock, which paces the stop lamps, runs.
            game.Vehicle.transform.position = Vector3.forward;

            // Path 1 has the green: the car on path 2 brakes, lamps lit, and stops before its line.
            Assert.True(Host.RunUntil(() => car.crossroadStop, 300));
            // The lights start with path 1 active, so the path 2 car must wait.
            Assert.Equal(1, lights.activePath);
            Assert.Equal(Color.red, lights.path2redSceneMaterial.color);
            Assert.True(Host.RunUntil(() => visual.stopLights.activeSelf, 50));
            Assert.True(car.stopLight.enabled);
            // The car must reach a speed of exactly zero. Its z is then recorded and must stay the
            // same over 20 more frames, which shows it is held, not creeping.
            Assert.True(Host.RunUntil(() => car.currentTranslateSpeed == 0f, 200));
            float stopZ = car.transform.position.z;
            Assert.InRange(stopZ, -10f, 0.75f);
            Host.Frames(20);
            Assert.Equal(stopZ, car.transform.position.z);

            // Path 2 turns green and the car crosses; past the far line it has left the crossroad.
            Assert.True(Host.RunUntil(() => lights.activePath == 2, 300));
            Assert.Equal(Color.green, lights.path2greenSceneMaterial.color);
            // Once the car is past z 20 it must no longer be listed on the crossroad.
            Assert.True(Host.RunUntil(() => car.transform.position.z > 20f, 400));
            Assert.Empty(lights.carOnCrossroadInfo);

            // It slows for the curve, follows it, and at the chain's end starts again at its spawn point.
            Assert.True(Host.RunUntil(() => car.transform.position.x > 45f, 300));
            // Past x 45 the car is in the curve and its speed must lie between 0 and its cornering
            // speed.
            Assert.InRange(car.currentTranslateSpeed, 0f, car.cornersSpeed);
            // A z below -19.9 with x exactly 40 can only mean the car is back on its spawn point's
            // column, so it has restarted there at the end of its chain.
            Assert.True(Host.RunUntil(() => car.transform.position.z < -19.9f, 300));
            Assert.Equal(40f, car.transform.position.x);

            // The wheels stand where their colliders hold them.
            Host.Frames(10);
            Assert.Equal(car.wheelColliders[0].transform.position, visual.wheelTransforms[0].position);

            // A crash hands the car to physics and blinks its hazards.
            car.SendMessage("OnCollisionEnter", new Collision(game.Vehicle.GetComponentInChildren<BoxCollider>()));
            Assert.True(car.Crashed);
            Assert.False(car.GetComponent<Rigidbody>().isKinematic);
            Vector3 crashed = car.transform.position;
            // The blinkers must turn on within 10 frames. The visual lights must then go on and
            // back off, which shows they blink rather than stay lit. The car's position must stay
            // where the crash left it.
            Assert.True(Host.RunUntil(() => car.blinkerL.enabled && car.blinkerR.enabled, 10));
            Assert.True(Host.RunUntil(() => visual.leftLight.activeSelf && visual.rightLight.activeSelf, 30));
            Assert.True(Host.RunUntil(() => !visual.leftLight.activeSelf, 30));
            Assert.Equal(crashed, car.transform.position);

            // A restart puts the car back on its spawn point, driving, and the lights at path 1.
            game.RestartLevel();
            Assert.False(car.Crashed);
            Assert.True(car.GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(new Vector3(40f, 0f, -20f), car.transform.position);
            Assert.Equal(1, lights.activePath);
            Host.Frames(20);
            Assert.True(car.transform.position.z > -20f);

            // A car turning left blinks its left light only.
            car.CarTurnDirection = ParkingGame.Traffic_v2.Direction.Left;
            Assert.True(Host.RunUntil(() => visual.leftLight.activeSelf, 30));
            Assert.False(visual.rightLight.activeSelf);
            Assert.True(Host.RunUntil(() => !visual.leftLight.activeSelf, 30));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ACarsRayOnATrafficColliderWithoutACarAndALightWithoutSomeLampsRaiseNoError()
        {
            // The post is a TrafficCar-layer box 6 wide at (40, 1, -14), 6 units ahead of the car
            // spawned at (40, -20), so that car meets a TrafficCar collider with no traffic car
            // behaviour on it.
            GameManager game = LoadTrafficLevel();
            GameObject post = new GameObject("Post", typeof(BoxCollider));
            post.layer = LayerMask.NameToLayer("TrafficCar");
            post.transform.position = new Vector3(40f, 1f, -14f);
            post.GetComponent<BoxCollider>().size = new Vector3(6f, 3f, 1f);
            // A bare light crossroad with only path 1's green lamp and no stop zones. After 30
            // frames it must still be enabled, on path 1, showing green, with no exceptions
            // raised.
            TrafficLightCrossroad lights = new GameObject("Lights", typeof(TrafficLightCrossroad)).GetComponent<TrafficLightCrossroad>();
            lights.path1green = Lamp(lights.gameObject);
            game.Vehicle.transform.position = Vector3.forward;
            Host.Frames(30);

            Assert.True(lights.enabled);
            Assert.Equal(1, lights.activePath);
            Assert.Equal(Color.green, lights.path1greenSceneMaterial.color);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TriggeredCarsWaitForThePlayerTakeThePlainCrossroadOneAtATimeAndStopAtTheEnd()
        {
            GameManager game = LoadTrafficLevel();
            TrafficCarBehaviour north = CarAt(-40f, -10f);
            TrafficCarBehaviour follower = CarAt(-40f, -25f);
            TrafficCarBehaviour east = CarAt(-70f, 20f);
            // 50 frames with the player still on the spot: these cars must not leave their spawn
            // points until the player moves.
            Host.Frames(50);
            Assert.Equal(new Vector3(-40f, 0f, -10f), north.transform.position);
            Assert.Equal(new Vector3(-70f, 0f, 20f), east.transform.position);

            // The player drives off: both groups start; the northbound car takes the crossroad and
            // the eastbound one, there at the same time, waits at its edge.
            game.Vehicle.transform.position = Vector3.forward;
            // Both leaders start together; only the eastbound one must stop at the crossroad, and
            // it must come to a full stop.
            Assert.True(Host.RunUntil(() => east.crossroadStop, 300));
            Assert.False(north.crossroadStop);
            Assert.True(Host.RunUntil(() => east.currentTranslateSpeed == 0f, 200));
            Vector3 held = east.transform.position;

            // It goes on only once the other has left the crossroad's zone (z 15 to 25).
            Assert.True(Host.RunUntil(() => !east.crossroadStop, 300));
            Assert.True(north.transform.position.z > 25f);
            Assert.True(Vector3.Distance(held, east.transform.position) < 0.01f);

            // The follower keeps its distance behind the leader and waits its turn after the
            // waiting car; the group stops the leaders at the end of their chains.
            float closest = float.MaxValue;
            // Wraps each polled condition so that every frame RunUntil checks it also records the
            // smallest z gap from the follower to the northbound leader. It returns the flag
            // unchanged.
            System.Func<bool, bool> gap = done =>
            {
                closest = Mathf.Min(closest, north.transform.position.z - follower.transform.position.z);
                return done;
            };
            // The follower must stop at the crossroad, go again, and by then the eastbound car
            // must be past x -35.
            Assert.True(Host.RunUntil(() => gap(follower.crossroadStop), 300));
            Assert.True(Host.RunUntil(() => gap(!follower.crossroadStop), 300));
            Assert.True(east.transform.position.x > -35f);
            // The chains are over when both leaders report Crashed and the follower has nearly
            // stopped. The follower's gap must never have fallen below 6 or risen above 20.
            Assert.True(Host.RunUntil(() => gap(north.Crashed && east.Crashed && follower.currentTranslateSpeed < 0.01f), 600));
            Assert.InRange(closest, 6f, 20f);
            Vector3 northEnd = north.transform.position, eastEnd = east.transform.position;
            // Both leaders must then stay put for 20 frames, ending north of z 40 and east of x
            // -25.
            Host.Frames(20);
            Assert.Equal(northEnd, north.transform.position);
            Assert.Equal(eastEnd, east.transform.position);
            Assert.InRange(northEnd.z, 40f, 60f);
            Assert.InRange(eastEnd.x, -25f, -5f);
            Assert.Empty(Host.Exceptions);
        }
    }
}
