// Stand-in for UnityEngine.SceneManagement: scenes are names; UnityEngine.Host loads them at the end
// of the frame and builds their objects through the builder registered for the name.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal int m_Handle;

        public string name { get; internal set; }
        /// <summary>
        /// Any scene with a handle counts as loaded here; Unity reports isLoaded true only after
        /// loading finishes.
        /// </summary>
        public bool isLoaded { get { return m_Handle != 0; } }
        public bool IsValid() { return m_Handle != 0; }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene && this == (Scene)other; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        private static Scene s_Active;
        private static int s_NextHandle = 1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>
        /// Any name is queued; Unity refuses a scene missing from the build settings.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Host.QueueSceneLoad(sceneName, mode); }

        internal static Scene Open(string sceneName, LoadSceneMode mode)
        {
            Scene scene = new Scene { name = sceneName, m_Handle = s_NextHandle++ };
            if (mode == LoadSceneMode.Single) s_Active = scene;
            return scene;
        }

        internal static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded != null) sceneLoaded(scene, mode);
        }

        internal static void Reset()
        {
            s_Active = default(Scene);
            sceneLoaded = null;
        }
    }
}
