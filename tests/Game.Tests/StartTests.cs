/*
 * Tests the start-up path and the data it reads and writes. One test boots to the menu and checks
 * the scene-load events, the plug-in state and the singletons that boot brings up. Another reads
 * the shipped game config through its typed accessors. A third saves, reloads, merges and unlocks
 * level scores in files under the host's data path. The last classes the device from its model
 * plus a remote parameter list. The boot test subscribes to static events and always unsubscribes
 * in a finally block, so the handlers never reach another test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ParkingGame.GameConfiguration;
using ParkingGame.Scoring;
using Performance;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : HostTest
    {
        [Fact]
        public void BootLeavesTheLoadingSceneForTheMenuAndReportsTheMainMenu()
        {
            // The two lists record scene names in the order the load events fire.
            List<string> started = new List<string>(), finished = new List<string>();
            System.Action<string> onStarted = started.Add, onFinished = finished.Add;
            UnitySceneManager.LoadSceneStarted += onStarted;
            UnitySceneManager.LoadSceneFinished += onFinished;
            try
            {
                // The finally block below unsubscribes even if boot throws, because the events are
                // static.
                BootToMenu();
            }
            finally
            {
                UnitySceneManager.LoadSceneStarted -= onStarted;
                UnitySceneManager.LoadSceneFinished -= onFinished;
            }

            Assert.Equal("menu", SceneManager.GetActiveScene().name);
            Assert.Equal(PMGameState.main_menu, PluginManager.GameState);
            Assert.True(ApplicationInitialization.IsInitialized);
            Assert.Equal(new[] { "menu" }, started);
            // Only the menu load raises LoadSceneStarted, while both the loading scene and the
            // menu raise LoadSceneFinished.
            Assert.Equal(new[] { "loading", "menu" }, finished);
            // AndroidJavaClass here records each native call as text. The first call after boot
            // must be this plug-in call.
            Assert.StartsWith("com.obritra.sdk.U3dPlugin.U3dCallIOS(500,", AndroidJavaClass.Calls[0]);
            Assert.Equal(0, UnityCallSDK.Instance.stateBanner);
            Assert.True(UnityCallSDK.Instance.fiftyState);
            Assert.True(MonoBehaviourSingleton<DevGUITools>.Instance.enabled);
            Assert.True(DevicePerformance.Instance.IsInitialized);
            Assert.Empty(Host.Exceptions);

            // The plug-in manager's ready event after the start initializes nothing again.
            int initialized = 0;
            System.Action onInitialized = () => initialized++;
            ApplicationInitialization.InitializedEvent += onInitialized;
            ((System.Action)typeof(PluginManager).GetField("PluginManagerIsReadyEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))?.Invoke();
            ApplicationInitialization.InitializedEvent -= onInitialized;
            Assert.Equal(0, initialized);
        }

        [Fact]
        public void GameConfigAnswersFromTheShippedConfigWithTypedValues()
        {
            GameConfig config = GameConfigDataManager.Instance.Config;

            string scenery;
            Assert.True(config.TryGetSceneryName(GameMode.Extreme, "level01", out scenery));
            Assert.Equal("port", scenery);
            // An unknown mode returns false and sets the out value to null.
            Assert.False(config.TryGetSceneryName(GameMode.NotSet, "level01", out scenery));
            Assert.Null(scenery);

            VehicleType vehicle;
            Assert.True(config.TryGetVehicleType(GameMode.Extreme, "level02", out vehicle));
            Assert.Equal(VehicleType.Truck, vehicle);
            // A level whose vehicle type was never set takes the mode's; a mode without one has none.
            GameModeConfig mode = new GameModeConfig { VehicleType = VehicleType.Bus, LevelsConfig = new Dictionary<string, ModeLevelConfig> { { "level01", new ModeLevelConfig() } } };
            Assert.True(mode.TryGetVehicleType("level01", out vehicle));
            Assert.Equal(VehicleType.Bus, vehicle);
            mode.VehicleType = VehicleType.NotSet;
            Assert.False(mode.TryGetVehicleType("level01", out vehicle));

            object reward, distance, description, unlockInterval;
            // Custom parameters come back boxed in their own types, so the casts below must match:
            // an int reward, a float distance and a string description.
            Assert.True(config.TryGetCustomParameter(GameMode.Beginner, "level02", MissionConfigurationParameters.Reward, out reward));
            Assert.Equal(200, (int)reward);
            Assert.True(config.TryGetCustomParameter(GameMode.Beginner, "level02", MissionConfigurationParameters.Distance, out distance));
            Assert.Equal(100f, (float)distance);
            Assert.True(config.TryGetCustomParameter(GameMode.Beginner, "level02", MissionConfigurationParameters.Description, out description));
            Assert.IsType<string>(description);
            // This overload takes no level name and reads a mode-wide simple parameter.
            Assert.True(config.TryGetCustomParameter(GameMode.Beginner, SimpleConfigurationParameters.LevelUnlockInterval, out unlockInterval));
            Assert.Equal(2, (int)unlockInterval);
        }

        [Fact]
        public void LevelScoresAreSavedUnderTheDataPathWithTheFirstLevelsUnlocked()
        {
            LevelScoreDataManager scores = LevelScoreDataManager.Instance;

            // A fresh Beginner/Baby list has three levels: the first two unlocked, the third
            // locked.
            List<LevelScoreData> beginner = scores.LoadModeScores(GameMode.Beginner, GameDifficulty.Baby, VehicleType.Default);
            Assert.Equal(new[] { LevelState.Unlocked, LevelState.Unlocked, LevelState.Locked }, beginner.Select(s => s.LevelState));
            Assert.Equal(LevelState.Unlocked, scores.LoadModeScores(GameMode.Beginner, GameDifficulty.Baby, VehicleType.Truck)[1].LevelState);
            // The file name carries mode and difficulty but no vehicle type.
            Assert.True(File.Exists(Path.Combine(dataPath, "Scores", "Beginner_Baby")));

            beginner[0].ScoreBest = 4200;
            beginner[0].StarCount = 2;
            scores.SaveModeScores(beginner, GameMode.Beginner, GameDifficulty.Baby, VehicleType.Default);
            // Unlocks the level at index 2, which is the third entry.
            scores.UnlockLevel(GameMode.Beginner, GameDifficulty.Baby, VehicleType.Default, 2);

            // Clearing the cache makes the next load read back from disk, so the checks below test
            // what was saved.
            scores.ClearScoresCache();
            List<LevelScoreData> reloaded = scores.LoadModeScores(GameMode.Beginner, GameDifficulty.Baby, VehicleType.Default);
            Assert.Equal(4200, reloaded[0].ScoreBest);
            Assert.Equal(2, reloaded[0].StarCount);
            Assert.Equal(LevelState.Unlocked, reloaded[2].LevelState);
            // The Bus list of the same mode and difficulty also shows level 2 unlocked, while
            // Advanced stays locked at index 1.
            Assert.Equal(LevelState.Unlocked, scores.LoadModeScores(GameMode.Beginner, GameDifficulty.Baby, VehicleType.Bus)[2].LevelState);
            Assert.Equal(LevelState.Locked, scores.LoadModeScores(GameMode.Advanced, GameDifficulty.Baby, VehicleType.Default)[1].LevelState);

            // Scores saved after the cache was cleared join the stored ones.
            reloaded[1].StarCount = 1;
            scores.ClearScoresCache();
            scores.SaveModeScores(reloaded, GameMode.Beginner, GameDifficulty.Baby, VehicleType.Default);
            scores.ClearScoresCache();
            // The star counts 2 and 1 survive the merge, and the third level keeps 0.
            Assert.Equal(new[] { 2, 1, 0 }, scores.LoadModeScores(GameMode.Beginner, GameDifficulty.Baby, VehicleType.Default).Select(s => s.StarCount));
            Assert.Equal(LevelState.Unlocked, scores.LoadModeScores(GameMode.Beginner, GameDifficulty.Baby, VehicleType.Truck)[2].LevelState);

            // Unlocking the levels of a vehicle type unlocks its own entries, not another type's.
            scores.SaveModeScores(scores.LoadModeScores(GameMode.Extreme, GameDifficulty.Baby, VehicleType.Default), GameMode.Extreme, GameDifficulty.Baby, VehicleType.Default);
            // Unlocks the entries stored for the Truck type only. The Extreme/Baby/Default scores
            // were written just before, and their level 1 stays locked.
            scores.UnlockLevelsWithVehicleType(VehicleType.Truck);
            Assert.Equal(LevelState.Unlocked, scores.LoadModeScores(GameMode.Extreme, GameDifficulty.Baby, VehicleType.Truck)[1].LevelState);
            Assert.Equal(LevelState.Locked, scores.LoadModeScores(GameMode.Extreme, GameDifficulty.Baby, VehicleType.Default)[1].LevelState);
        }

        [Fact]
        public void DevicePerformanceTakesTheClassOfTheDeviceModelAndTheRemoteDeviceList()
        {
            Host.DeviceModel = "iPhone4S";
            // The remote list under the PERFORMANCE_LIGHTMAPS key names this device model, so
            // lightmaps are turned off for it.
            PluginManagerUtil.RemoteParameters["PERFORMANCE_LIGHTMAPS"] = "{\"deviceParams\":[{\"deviceType\":\"iPhone4S\"}]}";
            DevicePerformance.Instance.InitPerformance();

            Assert.Equal(DevicePerformanceClass.Slow, DevicePerformance.Instance.PerformanceClass);
            Assert.True(DevicePerformance.Instance.ClassSlowerEqual(DevicePerformanceClass.Medium_Slow));
            Assert.True(DevicePerformance.Instance.IsFunctionalityDisabledOnDevice(PerformanceFunctionality.LIGHTMAPS));
            Assert.False(DevicePerformance.Instance.IsFunctionalityDisabledOnDevice(PerformanceFunctionality.SKYBOX));

            Host.DeviceModel = "iPhone6S";
            // InitPerformance reads the model again, so changing Host.DeviceModel and calling it
            // re-classes the device. The second model is not in the remote list.
            DevicePerformance.Instance.InitPerformance();
            Assert.False(DevicePerformance.Instance.ClassSlowerEqual(DevicePerformanceClass.Medium_Slow));
            Assert.False(DevicePerformance.Instance.IsFunctionalityDisabledOnDevice(PerformanceFunctionality.LIGHTMAPS));
        }
    }
}
