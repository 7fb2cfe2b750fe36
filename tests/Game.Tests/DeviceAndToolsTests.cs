/*
 * Checks device-dependent pruning of level details, remote performance overrides, the DebugMode
 * callbacks, the corner gesture that opens the developer GUI, IntervalAction's counting, and three
 * small water and boat behaviours. The tests set Host.DeviceModel before booting, and some of them
 * call DevicePerformance.Instance.InitPerformance again to switch the class while objects are
 * alive. Dispose destroys the detail objects at once, because they stay subscribed to the game's
 * static performance events across tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ParkingGame;
using PluginAgents;
using PluginManagement;
using Performance;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DeviceAndToolsTests : HostTest
    {
        private class Level
        {
            /// <summary>
            /// The level's objects, kept so the test can check after BuildLevel which ones
            /// survived, lost a component or were switched off.
            /// </summary>
            public GameObject trees, flag, low, hq;
            public Camera camera;
        }

        /// <summary>A level's device-dependent details, each switched off at Medium_Slow and below.</summary>
        private static Level BuildLevel()
        {
            Level level = new Level();
            Host.Build(() =>
            {
                level.trees = new GameObject("Trees");
                DestroyOnSpecifiedDevices trees = level.trees.AddComponent<DestroyOnSpecifiedDevices>();
                trees.performanceClass = DevicePerformanceClass.Medium_Slow;
                // With an empty device list only the performance class decides, so each detail is
                // removed on a device at or below Medium_Slow.
                trees.devices = new iOSDeviceType[0];

                level.flag = new GameObject("Flag", typeof(Animation));
                DestroyAnimOnSpecifiedDevices flag = level.flag.AddComponent<DestroyAnimOnSpecifiedDevices>();
                flag.performanceClass = DevicePerformanceClass.Medium_Slow;
                flag.devices = new iOSDeviceType[0];

                level.camera = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
                DisableSkyboxOnDevices sky = level.camera.gameObject.AddComponent<DisableSkyboxOnDevices>();
                sky.disabledPerformanceClass = DevicePerformanceClass.Medium_Slow;
                sky.disabledDevices = new iOSDeviceType[0];

                GameObject water = new GameObject("Water", typeof(BoxCollider));
                level.low = new GameObject("LowWater");
                level.hq = new GameObject("HQWater");
                level.low.transform.parent = water.transform;
                level.hq.transform.parent = water.transform;
                WaterSurface surface = water.AddComponent<WaterSurface>();
                surface.lowWater = level.low;
                surface.hqWater = level.hq;
            });
            // Two frames let the new components start and apply the current device class before
            // the caller asserts.
            Host.Frames(2);
            return level;
        }

        /// <summary>
        /// The details leave as a scene unload would, so their OnDestroy drops their subscriptions
        /// to the game's static events (DevicePerformance lives on between tests).
        /// </summary>
        public override void Dispose()
        {
            // The list is copied with ToArray before any object is destroyed. DestroyImmediate
            // runs OnDestroy now, so no subscription is left for the next test.
            IEnumerable<MonoBehaviour> details = Object.FindObjectsOfType<DestroyOnSpecifiedDevices>()
                .Concat<MonoBehaviour>(Object.FindObjectsOfType<DestroyAnimOnSpecifiedDevices>())
                .Concat(Object.FindObjectsOfType<DisableSkyboxOnDevices>());
            foreach (MonoBehaviour detail in details.ToArray())
                Object.DestroyImmediate(detail.gameObject);
            base.Dispose();
        }

        [Fact]
        public void ASlowDeviceLosesTheLevelDetailsThatAFastOneKeeps()
        {
            Host.DeviceModel = "iPhone4";
            BootToMenu();
            Level slow = BuildLevel();

            // On the slow iPhone4 the trees object is destroyed, while the flag stays but loses
            // its Animation. The camera clears to a solid colour, and the water shows its
            // low-quality child.
            Assert.False(slow.trees);
            Assert.True(slow.flag);
            Assert.Null(slow.flag.GetComponent<Animation>());
            Assert.Equal(CameraClearFlags.SolidColor, slow.camera.clearFlags);
            Assert.True(slow.low.activeSelf);
            Assert.False(slow.hq.activeSelf);

            // The class changes: the camera left on the level takes the skybox again.
            Host.DeviceModel = "iPhone6S";
            // Re-running InitPerformance after changing the model raises the class while the slow
            // level is alive. Its camera takes the skybox back at once, without a frame.
            DevicePerformance.Instance.InitPerformance();
            Assert.Equal(CameraClearFlags.Skybox, slow.camera.clearFlags);

            Level fast = BuildLevel();
            Assert.True(fast.trees);
            Assert.NotNull(fast.flag.GetComponent<Animation>());
            Assert.Equal(CameraClearFlags.Skybox, fast.camera.clearFlags);
            Assert.False(fast.low.activeSelf);
            Assert.True(fast.hq.activeSelf);

            // And back to slow: the objects alive hear of it and go.
            Host.DeviceModel = "iPad2";
            // Dropping back to a slow model makes the live fast level react. The frame is needed
            // because the destroyed trees and Animation only disappear once the frame ends.
            DevicePerformance.Instance.InitPerformance();
            Host.Frame();
            Assert.False(fast.trees);
            Assert.Null(fast.flag.GetComponent<Animation>());
            Assert.Equal(CameraClearFlags.SolidColor, fast.camera.clearFlags);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ListedDevicesLoseDetailsAndRemoteSettingsCountOnlyWhenTheyListDevices()
        {
            Host.DeviceModel = "iPhone6S";
            // A remote class alone is ignored; with a device list it replaces the scripts' class.
            PluginManagerUtil.RemoteParameters["PERFORMANCE_LIGHTMAPS"] = "{\"classParams\":[{\"performanceClass\":\"Fast\"}]}";
            BootToMenu();

            GameObject listed = null, remoteClassOnly = null;
            Camera camera = null;
            Host.Build(() =>
            {
                listed = new GameObject("Listed");
                DestroyOnSpecifiedDevices byList = listed.AddComponent<DestroyOnSpecifiedDevices>();
                // The listed iPhone6S loses this object even though it is a fast device.
                byList.devices = new[] { iOSDeviceType.iPad2, iOSDeviceType.iPhone6S };

                remoteClassOnly = new GameObject("RemoteClassOnly");
                DestroyOnSpecifiedDevices byRemote = remoteClassOnly.AddComponent<DestroyOnSpecifiedDevices>();
                // Its lightmaps remote setting carries only a class, so it is ignored and the
                // object survives. The camera keeps its skybox.
                byRemote.functionalityType = PerformanceFunctionality.LIGHTMAPS;
                byRemote.devices = new iOSDeviceType[0];

                camera = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
                camera.gameObject.AddComponent<DisableSkyboxOnDevices>().disabledDevices = new iOSDeviceType[0];
            });
            Host.Frames(2);

            Assert.False(listed);
            Assert.True(remoteClassOnly);
            Assert.Equal(CameraClearFlags.Skybox, camera.clearFlags);

            // A refreshed remote config is applied at once.
            PluginManagerUtil.RemoteParameters["PERFORMANCE_SKYBOX"] = "{\"classParams\":[{\"performanceClass\":\"Fast\"}],\"deviceParams\":[{\"deviceType\":\"iPad2\"}]}";
            // iPhone6S is not in the refreshed device list, so the solid clear it now gets comes
            // from the remote class, which applies as soon as the refresh success is sent.
            PluginManager.SendRefreshConfigSuccess();
            Assert.Equal(CameraClearFlags.SolidColor, camera.clearFlags);
        }

        [Fact]
        public void DebugModeCallbacksSwitchQualityShadowsVSyncAndTheCameraFarClip()
        {
            DebugMode debug = null;
            Slider shadowSlider = null, viewSlider = null;
            Camera car = null, interior = null;
            Canvas canvas = null;
            Host.Build(() =>
            {
                car = new GameObject("CarCamera", typeof(Camera)).GetComponent<Camera>();
                car.farClipPlane = 300f;
                interior = new GameObject("InteriorCamera", typeof(Camera)).GetComponent<Camera>();
                shadowSlider = new GameObject("ShadowSlider", typeof(Slider)).GetComponent<Slider>();
                viewSlider = new GameObject("ViewSlider", typeof(Slider)).GetComponent<Slider>();
                canvas = new GameObject("DebugCanvas", typeof(Canvas)).GetComponent<Canvas>();
                debug = new GameObject("Debug").AddComponent<DebugMode>();
                debug.slider = shadowSlider;
                debug.cameraSlider = viewSlider;
                debug.carCamera = car;
                debug.interiorCamera = interior;
                debug.debugCanvas = canvas;
            });
            Host.Frame();
            // On start the view slider takes the car camera's far clip of 300, and the debug
            // canvas is hidden.
            Assert.Equal(300f, viewSlider.value);
            Assert.False(canvas.gameObject.activeSelf);

            viewSlider.value = 123.4f;
            // The far clip is set to the slider value rounded to a whole number, 123.4 to 123, on
            // both cameras. The slider shows 123 after the next frame.
            debug.CameraVievChange();
            Assert.Equal(123f, car.farClipPlane);
            Assert.Equal(123f, interior.farClipPlane);
            Host.Frame();
            Assert.Equal(123f, viewSlider.value);

            shadowSlider.value = 80.6f;
            // The shadow range is rounded the same way, 80.6 to 81. Each ShadowToogle switches the
            // quality level between 4 and 5, in whichever order, and the shadow distance of 81
            // survives the switch.
            debug.ShadowRangeChange();
            Assert.Equal(81f, QualitySettings.shadowDistance);
            debug.ShadowToogle();
            int first = QualitySettings.GetQualityLevel();
            Assert.Equal(81f, QualitySettings.shadowDistance);
            debug.ShadowToogle();
            Assert.Equal(new[] { 4, 5 }, new[] { first, QualitySettings.GetQualityLevel() }.OrderBy(l => l));

            QualitySettings.shadowDistance = 10f;
            // Although shadowDistance was set to 10 beforehand, UpdateShadowSlider leaves both the
            // slider and the distance at the last chosen 81.
            debug.UpdateShadowSlider();
            Assert.Equal(81f, shadowSlider.value);
            Assert.Equal(81f, QualitySettings.shadowDistance);

            // Two UpdateSkidmark calls are expected to flip vSyncCount between 0 and 1.
            debug.UpdateSkidmark();
            int vSync = QualitySettings.vSyncCount;
            debug.UpdateSkidmark();
            Assert.Equal(new[] { 0, 1 }, new[] { vSync, QualitySettings.vSyncCount }.OrderBy(v => v));
        }

        [Fact]
        public void TheCornerGestureInTheShopOpensTheDeveloperGuiWhoseClearWipesTheSavedFolders()
        {
            BootToMenu();
            Host.Build(() => new GameObject("Shop", typeof(MenuWindow)));
            MenuManager.Instance.OpenMenu("Shop", false);
            // A folder with a file, a loose file at the top of dataPath and a non-zero retry pref
            // are set up first. That way the check can show what Clear removes and what it keeps.
            string saved = Path.Combine(dataPath, "Garage");
            Directory.CreateDirectory(saved);
            File.WriteAllText(Path.Combine(saved, "GarageConfig"), "{}");
            string loose = Path.Combine(dataPath, "loose.txt");
            File.WriteAllText(loose, "stays");
            RemotePrefsAgent.SetInt("RetryCountSinceModePopup", 3);

            // The gesture is five single-frame taps in this order: bottom-left, bottom-right,
            // top-right, top-left, then bottom-right again, in screen pixels with y up.
            Vector2[] corners = { new Vector2(10, 10), new Vector2(1270, 10), new Vector2(1270, 710), new Vector2(10, 710), new Vector2(1270, 10) };
            System.Action<Vector2> tap = position =>
            {
                Host.SetTouches(new Touch { position = position, phase = TouchPhase.Ended });
                Host.Frame();
                Host.SetTouches();
            };
            System.Action clickClear = () =>
            {
                Host.ClickGui("Clear");
                Host.Frame();
            };

            // A tap out of order starts the gesture again.
            tap(corners[0]);
            tap(corners[1]);
            // The tap in the middle resets the progress, so the last three corners do not complete
            // the gesture and Clear finds nothing to press.
            tap(new Vector2(640, 360));
            foreach (Vector2 corner in corners.Skip(2)) tap(corner);
            clickClear();
            Assert.True(Directory.Exists(saved));

            // The full sequence opens the GUI, and Clear deletes the saved folder and resets the
            // retry pref to 0. The loose file is left in place.
            foreach (Vector2 corner in corners) tap(corner);
            clickClear();
            Assert.False(Directory.Exists(saved));
            Assert.True(File.Exists(loose));
            Assert.Equal(0, RemotePrefsAgent.GetInt("RetryCountSinceModePopup"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void IntervalActionAllowsEveryNthCallAsTheRemoteIntervalSays()
        {
            // The default interval is 3, used while no remote value is set. Reset starts the count
            // at zero, so the 3rd and 6th calls return true.
            IntervalAction action = new IntervalAction(PrefNamesInt.RetryCountSinceModePopup, RemoteParamName.MODE_POPUP_INTERVAL, 3);
            action.Reset();
            System.Func<int, bool[]> calls = count => Enumerable.Range(0, count).Select(i => action.CanDoAction()).ToArray();

            Assert.Equal(new[] { false, false, true, false, false, true }, calls(6));

            // With the remote interval 2 every second call is allowed. DecrementActionCount takes
            // one call back, so the next true needs three calls instead of two. An interval of 0
            // never allows the action.
            PluginManagerUtil.RemoteParameters["MODE_POPUP_INTERVAL"] = "2";
            Assert.Equal(new[] { false, true }, calls(2));
            action.DecrementActionCount();
            Assert.Equal(new[] { false, false, true }, calls(3));

            PluginManagerUtil.RemoteParameters["MODE_POPUP_INTERVAL"] = "0";
            Assert.Equal(new[] { false, false, false, false }, calls(4));
        }

        [Fact]
        public void WaterScrollsItsTextureAndSwaysSideways()
        {
            Material water = new Material(Shader.Find("Water"));
            Host.Build(() =>
            {
                GameObject surface = new GameObject("Water", typeof(MeshRenderer));
                surface.GetComponent<Renderer>().sharedMaterial = water;
                surface.AddComponent<WaterScript>();
            });

            List<Vector2> offsets = new List<Vector2>();
            for (int i = 0; i < 80; i++)
            {
                Host.Frame();
                offsets.Add(water.mainTextureOffset);
            }

            // The first frame shows no offset. After that y drops by 0.0005 a frame, to 79 ·
            // -0.0005 = -0.0395 at frame 79. x peaks in between, above both its first and last
            // values, which shows a sway rather than a steady drift.
            Assert.Equal(Vector2.zero, offsets[0]);
            Assert.Equal(-0.0005f * 79, offsets[79].y, 5);
            float furthest = offsets.Max(o => o.x);
            Assert.True(furthest > offsets[1].x && furthest > offsets[79].x);
        }

        [Fact]
        public void TheSplashCreatorGivesTheBoatItsEngineSpume()
        {
            Transform engine = null;
            Host.Build(() =>
            {
                GameObject boat = new GameObject("Boat", typeof(BoatController));
                engine = new GameObject("Engine").transform;
                engine.parent = boat.transform;
                engine.localPosition = new Vector3(0f, 0.2f, -3f);
                engine.gameObject.AddComponent<WaterSplashCreator>();
            });
            Host.Frame();

            // The creator on the engine child is expected to give the BoatController singleton a
            // spume, parented to the engine at the same position.
            Transform spume = BoatController.Instance.engineSpume;
            Assert.NotNull(spume);
            Assert.Same(engine, spume.parent);
            Assert.Equal(0f, Vector3.Distance(engine.position, spume.position), 5);
        }

        [Fact]
        public void AFixedHeightHelperKeepsItsObjectAtTheHeightItWokeAt()
        {
            GameObject marker = null;
            Host.Build(() =>
            {
                marker = new GameObject("Marker", typeof(FixedHeightMovementHelper));
                marker.transform.position = new Vector3(1f, 4f, 1f);
            });
            // The object is moved after Host.Build to a new x, z and height. After one frame x and
            // z stay, and y is put back to 4.
            marker.transform.position = new Vector3(3f, 9f, 3f);
            Host.Frame();

            Assert.Equal(new Vector3(3f, 4f, 3f), marker.transform.position);
        }
    }
}
