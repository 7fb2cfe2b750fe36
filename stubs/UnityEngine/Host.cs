// The host loop of the engine stand-in. Only run/ and the tests call it; the game's scripts never do.
// It plays the engine's part: it runs frames (messages, coroutines, invokes, destroys, scene loads)
// at a fixed time step, builds a scene's objects through the builder registered for its name, and
// sets the input that Input and GUI read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Real seconds that pass each frame.</summary>
        public static float Step = 0.02f;

        /// <summary>Builders of the scenes' objects by scene name (the scene files are not written).</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>Every exception a message, coroutine or invoke threw; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>The model the device reports (SystemInfo.deviceModel).</summary>
        public static string DeviceModel = "PC";

        internal static bool s_CreatingAsset;
        private static readonly List<string> s_Clicks = new List<string>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Component> s_PendingStart = new List<Component>();
        private static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<KeyValuePair<string, LoadSceneMode>> s_SceneQueue = new List<KeyValuePair<string, LoadSceneMode>>();
        private static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        private static int s_Deferring;
        private static readonly List<GameObject> s_Deferred = new List<GameObject>();
        private static Scene s_BuildingScene;
        private static float s_FixedAccumulator;
        private static bool s_InEndOfFrame;

        private class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        /// <summary>
        /// Ends the session as quitting does (every object gets OnDisable and OnDestroy), then forgets
        /// every scene, input and time; the next test or run starts clean.
        /// </summary>
        public static void Reset()
        {
            s_DestroyQueue.Clear();
            s_SceneQueue.Clear();
            for (int pass = 0; pass < 3 && s_Objects.Exists(go => !go.m_Destroyed); pass++)
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.transform.parent == null) DestroyNow(go);
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_PendingStart.Clear();
            s_DestroyQueue.Clear();
            s_SceneQueue.Clear();
            s_Invokes.Clear();
            s_Colliders.Clear();
            s_Deferred.Clear();
            s_Deferring = 0;
            Scenes.Clear();
            Exceptions.Clear();
            s_FixedAccumulator = 0f;
            Time.Reset();
            Input.Reset();
            s_Clicks.Clear();
            DeviceModel = "PC";
            SceneManager.Reset();
            PlayerPrefs.Reload();
            Prefabs.Clear();
            Resources.Reset();
        }

        /// <summary>Starts the program at its first scene, as the engine does.</summary>
        public static void Start(string firstScene)
        {
            BuildScene(firstScene, LoadSceneMode.Single);
        }

        /// <summary>Creates objects inside build; they wake only when it returns, as a loaded scene's do.</summary>
        public static void Build(Action build)
        {
            s_Deferring++;
            try { build(); }
            finally { s_Deferring--; }
            if (s_Deferring == 0)
            {
                List<GameObject> woken = new List<GameObject>(s_Deferred);
                s_Deferred.Clear();
                foreach (GameObject go in woken) RefreshActivation(go);
            }
        }

        /// <summary>Runs count frames.</summary>
        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds; false if it did not within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        public static void Frame()
        {
            Time.BeginFrame(Step);
            RunPendingStarts();

            s_FixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1E-06f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixedStep();
                Broadcast("FixedUpdate");
                Physics.Step();
                ResumeCoroutines(c => c.m_Wait is WaitForFixedUpdate);
            }
            Time.EndFixedSteps(frameDelta);

            RunPendingStarts();
            Broadcast("Update");
            RunInvokes();
            ResumeCoroutines(c => c.m_Wait == null && c.m_ResumeFrame <= Time.frameCount
                || c.m_Wait is WaitForSeconds && Time.time >= c.m_WaitUntil);
            Broadcast("LateUpdate");
            // Called once per frame here; Unity calls OnGUI at least twice a frame, for layout and
            // repaint, plus once per input event.
            Broadcast("OnGUI");
            s_InEndOfFrame = true;
            ResumeCoroutines(c => c.m_Wait is WaitForEndOfFrame);
            s_InEndOfFrame = false;
            RunDestroys();
            RunSceneLoads();
            Input.EndFrame();
            s_Clicks.Clear();
        }

        // ---- input ----

        /// <summary>Touches that Input reports from the next frame on, until set again.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.s_Touches = touches;
        }

        /// <summary>A key pressed down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.s_KeysDown.Add(key);
        }

        /// <summary>A click on the GUI button with this text during the next frame.</summary>
        public static void ClickGui(string text)
        {
            s_Clicks.Add(text);
        }

        internal static bool TakeClick(string text)
        {
            return s_Clicks.Remove(text);
        }

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            if (go.m_IsAsset) return;
            go.m_Scene = s_BuildingScene.IsValid() ? s_BuildingScene : SceneManager.GetActiveScene();
            s_Objects.Add(go);
        }

        internal static List<GameObject> AllObjects()
        {
            return s_Objects.FindAll(go => !go.m_Destroyed);
        }

        internal static List<Object> FindAll(Type type) { return FindAll(type, false); }

        internal static List<Object> FindAllIncludingInactive(Type type) { return FindAll(type, true); }

        private static List<Object> FindAll(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in s_Objects)
            {
                if (go.m_Destroyed || !includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        internal static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
            {
                if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
                found.Add(c);
                if (firstOnly) return;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                Collect(child.gameObject, type, includeInactive, found, firstOnly);
                if (firstOnly && found.Count > 0) return;
            }
        }

        private static void Subtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_Children) Subtree(child.gameObject, list);
        }

        /// <summary>Sends Awake, OnEnable and OnDisable to the components whose state changed.</summary>
        internal static void RefreshActivation(GameObject root)
        {
            if (root.m_IsAsset || root.m_Destroyed) return;
            if (s_Deferring > 0)
            {
                if (!s_Deferred.Contains(root)) s_Deferred.Add(root);
                return;
            }
            List<GameObject> subtree = new List<GameObject>();
            Subtree(root, subtree);
            foreach (GameObject go in subtree)
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || !go.activeInHierarchy && !c.m_OnEnableCalled) continue;
                    Behaviour b = c as Behaviour;
                    if (active && !c.m_Awoken)
                    {
                        c.m_Awoken = true;
                        if (c is Collider collider) s_Colliders.Add(collider);
                        Call(c, "Awake");
                        if (c is MonoBehaviour) s_PendingStart.Add(c);
                    }
                    if (b == null || c.m_Destroyed) continue;
                    bool on = b.enabled && go.activeInHierarchy;
                    if (on && !c.m_OnEnableCalled)
                    {
                        c.m_OnEnableCalled = true;
                        Call(c, "OnEnable");
                    }
                    else if (!on && c.m_OnEnableCalled)
                    {
                        c.m_OnEnableCalled = false;
                        Call(c, "OnDisable");
                        if (!go.activeInHierarchy && c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                    }
                }
            }
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CloneTree(source, map);
                RefreshActivation(copy);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                foreach (Object o in map.Values)
                    if (o is Component c && !(c is Transform)) Remap(c, map);
            });
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                // Copies every field shallowly. Unity's Instantiate copies only serialized fields
                // and duplicates serialized lists and nested classes. Here non-serialized fields
                // come along too, and reference fields that Remap does not rewrite stay shared
                // with the original.
                Component cc = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                cc.m_GameObject = copy;
                cc.m_Awoken = false;
                cc.m_OnEnableCalled = false;
                cc.m_Started = false;
                copy.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.m_Children)
                CloneTree(child.gameObject, map).transform.SetParent(ct, false);
            return copy;
        }

        /// <summary>Points a cloned component's references into the original hierarchy at their copies.</summary>
        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array a = (Array)f.GetValue(c);
                        if (a == null) continue;
                        Array b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (b.GetValue(i) is Object o && map.TryGetValue(o, out Object m)) b.SetValue(m, i);
                        f.SetValue(c, b);
                    }
                    else if (typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
                    }
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                        && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]) && f.GetValue(c) is IList list)
                    {
                        // A list of references is the copy's own, pointing at the copies too.
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list)
                            copy.Add(item is Object o && map.TryGetValue(o, out Object m) ? m : item);
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = s_DestroyQueue.FindAll(p => p.Value <= Time.time);
            s_DestroyQueue.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> subtree = new List<GameObject>();
                Subtree(go, subtree);
                foreach (GameObject g in subtree)
                    foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c);
                // Marked only after every OnDestroy: the components still reach each other in theirs.
                foreach (GameObject g in subtree)
                {
                    g.m_Destroyed = true;
                    g.m_Components.ForEach(MarkDestroyed);
                    s_Objects.Remove(g);
                }
                Transform parent = go.transform.parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                if (component is Transform) { DestroyNow(component.gameObject); return; }
                DestroyComponent(component);
                MarkDestroyed(component);
                component.gameObject.m_Components.Remove(component);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c.m_OnEnableCalled)
            {
                c.m_OnEnableCalled = false;
                Call(c, "OnDisable");
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                CancelInvokes(mb, null);
            }
            if (c.m_Awoken) Call(c, "OnDestroy");
        }

        private static void MarkDestroyed(Component c)
        {
            c.m_Destroyed = true;
            if (c is Collider collider) s_Colliders.Remove(collider);
        }

        // ---- messages ----

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int count = m.GetParameters().Length;
                    if (count == argCount || argCount == 1 && count == 0)
                    {
                        found = m;
                        if (count == argCount) break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        internal static object Invoke(Component target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 1);
            if (m == null) return null;
            return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
        }

        /// <summary>Calls a message; a Start that returns IEnumerator runs as a coroutine.</summary>
        internal static bool Call(Component target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = FindMethod(c.GetType(), name, 1);
                if (m == null) continue;
                received = true;
                try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value }); }
                catch (TargetInvocationException e) { Report(e.InnerException); }
            }
            return received;
        }

        private static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        private static void Broadcast(string message)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    Behaviour b = c as MonoBehaviour;
                    if (b == null || c.m_Destroyed || !b.enabled || !c.m_Started) continue;
                    if (!go.activeInHierarchy) break;
                    Call(c, message);
                }
            }
        }

        /// <summary>Sends a message with an argument to the active MonoBehaviours of one object.</summary>
        internal static void Notify(GameObject go, string message, object arg)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && !c.m_Destroyed && b.enabled) Call(c, message, arg);
        }

        /// <summary>Start runs once, before the first Update, when the behaviour is enabled on an active object.</summary>
        private static void RunPendingStarts()
        {
            bool started = true;
            while (started)
            {
                started = false;
                foreach (Component c in s_PendingStart.ToArray())
                {
                    if (c.m_Destroyed) { s_PendingStart.Remove(c); continue; }
                    if (!((Behaviour)c).isActiveAndEnabled) continue;
                    s_PendingStart.Remove(c);
                    c.m_Started = true;
                    started = true;
                    Call(c, "Start");
                }
            }
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.m_Done = true;
                return c;
            }
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            if (c.m_Done) return;
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (c.m_Done) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            object current = c.m_Routine.Current;
            c.m_Wait = null;
            if (current is WaitForSeconds wait)
            {
                c.m_Wait = wait;
                c.m_WaitUntil = Time.time + wait.m_Seconds;
            }
            else if (current is WaitForEndOfFrame || current is WaitForFixedUpdate)
            {
                c.m_Wait = current;
                // Here a WaitForEndOfFrame yielded during the end-of-frame pass resumes with the
                // next frame's ordinary coroutines; in Unity it waits for the end of that next
                // frame.
                if (current is WaitForEndOfFrame && s_InEndOfFrame) c.m_Wait = null;
            }
            else if (current is Coroutine other)
            {
                c.m_Wait = other;
                if (other.m_Done) Advance(c);
            }
            else if (current is IEnumerator nested)
            {
                Coroutine inner = StartCoroutine(c.m_Owner, nested, null);
                c.m_Wait = inner;
                if (inner.m_Done) Advance(c);
            }
            else if (current is CustomYieldInstruction || current is AsyncOperation)
            {
                c.m_Wait = current;
            }
            c.m_ResumeFrame = Time.frameCount + 1;
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
            foreach (Coroutine waiting in s_Coroutines.ToArray())
                if (waiting.m_Wait == c && !waiting.m_Done) Advance(waiting);
        }

        private static void ResumeCoroutines(Predicate<Coroutine> due)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                bool ready = due(c)
                    || c.m_Wait is CustomYieldInstruction y && !y.keepWaiting
                    || c.m_Wait is AsyncOperation op && op.isDone;
                if (ready) Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner != (object)owner || !which(c)) continue;
                c.m_Done = true;
                s_Coroutines.Remove(c);
            }
        }

        internal static void QueueInvoke(MonoBehaviour owner, string method, float delay)
        {
            s_Invokes.Add(new InvokeCall { owner = owner, method = method, time = Time.time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(i => i.owner == (object)owner && i.method == method);
        }

        private static void RunInvokes()
        {
            foreach (InvokeCall call in s_Invokes.ToArray())
            {
                if (call.time > Time.time) continue;
                s_Invokes.Remove(call);
                if (!call.owner.m_Destroyed && call.owner.isActiveAndEnabled) Call(call.owner, call.method);
            }
        }

        // ---- scenes ----

        internal static void QueueSceneLoad(string name, LoadSceneMode mode)
        {
            s_SceneQueue.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
        }

        private static void RunSceneLoads()
        {
            while (s_SceneQueue.Count > 0)
            {
                KeyValuePair<string, LoadSceneMode> load = s_SceneQueue[0];
                s_SceneQueue.RemoveAt(0);
                BuildScene(load.Key, load.Value);
            }
        }

        private static void BuildScene(string name, LoadSceneMode mode)
        {
            Scene scene = SceneManager.Open(name, mode);
            if (mode == LoadSceneMode.Single)
                foreach (GameObject go in s_Objects.ToArray())
                    if (go.transform.parent == null && !go.m_DontDestroy) DestroyNow(go);
            Action build;
            s_BuildingScene = scene;
            try
            {
                if (Scenes.TryGetValue(name, out build)) Build(build);
            }
            finally
            {
                s_BuildingScene = default(Scene);
            }
            SceneManager.OnSceneLoaded(scene, mode);
        }

        /// <summary>Builders of the prefabs' objects by Resources path (the prefab files are not written):
        /// Resources.Load gives the blank placeholder built by the path's builder, if any.</summary>
        public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
    }
}
