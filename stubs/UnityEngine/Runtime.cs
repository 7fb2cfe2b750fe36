// Stand-in for the engine's runtime services: Time (advanced by UnityEngine.Host a fixed step a
// frame), Debug (one line to standard output), Application, PlayerPrefs (a key/value file under
// persistentDataPath), Resources (data files from the build output's Resources/ folder; a prefab
// with no file is a blank placeholder), Screen, and the yield instructions the host waits on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static float s_FrameDeltaTime;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            // This advances by the simulated step, not by wall-clock time as in Unity.
            realtimeSinceStartup += step;
            s_FrameDeltaTime = deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void BeginFixedStep()
        {
            fixedTime += fixedDeltaTime;
            deltaTime = fixedDeltaTime;
        }

        internal static void EndFixedSteps(float frameDelta)
        {
            deltaTime = frameDelta;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        private static void Write(string level, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(level + text.Replace("\n", " | "));
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        English = 10,
        Unknown = 42
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string identifier { get { return "com.parkinggame.host"; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>The machine's network is not used: the device reports no connection.</summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

        /// <summary>The folder GAME_DATA_PATH names, else one under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".parking-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool QuitRequested { get; private set; }

        public static void Quit()
        {
            // This only sets QuitRequested and logs; the process keeps running.
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        [Obsolete("Use SceneManager.LoadScene with LoadSceneMode.Additive")]
        public static void LoadLevelAdditive(string name)
        {
            Host.QueueSceneLoad(name, SceneManagement.LoadSceneMode.Additive);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are writable fields with fixed values; in Unity they are read-only properties that
        /// give the current window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> s_Values = new Dictionary<string, JsonElement>();
        private static string s_LoadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload()
        {
            s_LoadedFrom = FilePath;
            s_Values = File.Exists(s_LoadedFrom)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(s_LoadedFrom))
                : new Dictionary<string, JsonElement>();
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_LoadedFrom != FilePath) Reload();
                return s_Values;
            }
        }

        private static void Set(string key, object value)
        {
            // Every set, delete and clear rewrites the file at once, while Unity writes prefs only
            // on Save or on quit.
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text); }

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> s_Placeholders = new Dictionary<string, GameObject>();

        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        private static TextAsset LoadText(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string candidate in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(candidate) != file || candidate.EndsWith(".meta")) continue;
                return new TextAsset(File.ReadAllBytes(candidate)) { name = file };
            }
            return null;
        }

        /// <summary>A data file as a TextAsset; any other path gives a blank placeholder prefab.</summary>
        public static Object Load(string path)
        {
            TextAsset text = LoadText(path);
            if (text != null) return text;
            GameObject placeholder;
            if (!s_Placeholders.TryGetValue(path, out placeholder) || placeholder == null)
            {
                Host.s_CreatingAsset = true;
                try
                {
                    placeholder = new GameObject(Path.GetFileName(path));
                    Action<GameObject> build;
                    if (Host.Prefabs.TryGetValue(path, out build)) build(placeholder);
                }
                finally { Host.s_CreatingAsset = false; }
                s_Placeholders[path] = placeholder;
            }
            return placeholder;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset)) return LoadText(path) as T;
            return Load(path) as T;
        }

        public static Object[] LoadAll(string path)
        {
            List<Object> found = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return found.ToArray();
            foreach (string file in Directory.GetFiles(dir))
                found.Add(new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) });
            return found.ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = Host.FindAllIncludingInactive(type);
            Array typed = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
            return (Object[])typed;
        }

        internal static void Reset() { s_Placeholders.Clear(); }
    }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
