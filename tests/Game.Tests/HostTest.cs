using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests take turns in it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts with a clean host, an empty GAME_DATA_PATH folder (one folder for the whole
    /// run, since the game caches the path) and stand-ins that hold nothing.
    /// </summary>
    public abstract class HostTest : IDisposable
    {
        protected static readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

        protected HostTest()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
            if (Directory.Exists(dataPath))
                Directory.Delete(dataPath, true);
            Directory.CreateDirectory(dataPath);
            Host.Reset();
            ForgetDestroyedSingletons();
            StoreBilling.Clear();
            PluginManagerUtil.RemoteParameters.Clear();
            PluginManager.Clear();
            PluginAgents.RemotePrefsAgent.DeleteAll();
            AndroidJavaClass.Calls.Clear();
            PluginAgents.RemotePrefsAgent.DeleteAll();
            ParkingGame.Scoring.LevelScoreDataManager.Instance.ScoreReloadHandler = null;
            ParkingGame.Scoring.LevelScoreDataManager.Instance.ClearScoresCache();
            Garage.GarageConfigDataManager.Instance.LoadGarageConfig();
            About.isOpen = false;
        }

        public virtual void Dispose()
        {
            Host.Reset();
        }

        /// <summary>
        /// UnitySingleton creates no instance for the rest of a session once one is destroyed;
        /// each test is a new session.
        /// </summary>
        private static void ForgetDestroyedSingletons()
        {
            foreach (Type type in typeof(ApplicationInitialization).Assembly.GetTypes().Concat(typeof(HostTest).Assembly.GetTypes()))
            {
                for (Type t = type.BaseType; t != null; t = t.BaseType)
                {
                    if (!t.IsGenericType || t.ContainsGenericParameters || t.GetGenericTypeDefinition() != typeof(UnityExtensions.UnitySingleton<>)) continue;
                    t.GetField("onDestroy", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                    break;
                }
            }
        }

        /// <summary>The loading scene as the game ships it, run until the menu scene is active.</summary>
        protected static void BootToMenu()
        {
            Host.Scenes["loading"] = () =>
            {
                new GameObject("MenuManager", typeof(MenuManager));
                new GameObject("LoadSceneAfterInit", typeof(LoadSceneAfterInit));
            };
            Host.Start("loading");
            Assert.True(Host.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "menu" && !UnitySceneManager.IsLoading, 500));
        }
    }
}
