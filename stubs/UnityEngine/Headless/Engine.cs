// The headless engine stand-in's player loop: object registry, lifecycle messages, scenes and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.Headless
{
    /// <summary>A loaded scene: its name and root objects.</summary>
    internal sealed class SceneData
    {
        private static int s_NextHandle;
        public readonly int handle = ++s_NextHandle;
        public string name;
        public bool isLoaded;
        public readonly List<Transform> roots = new List<Transform>();
    }

    /// <summary>
    /// Plays Unity's part without a window: keeps the scenes and their objects, sends the lifecycle
    /// messages by name, and runs frames on a simulated clock. The host and the tests drive it.
    /// </summary>
    public static class Engine
    {
        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<SceneData> s_Scenes = new List<SceneData>();
        internal static SceneData s_Active;
        internal static SceneData s_DontDestroy;
        private static SceneData s_Building;
        private static int s_Suppress, s_AssetMode;
        private static List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<Component> s_StartQueue = new List<Component>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> s_TimedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Action> s_Pending = new List<Action>();

        /// <summary>Raised once a frame after LateUpdate; the tween stand-in ticks here.</summary>
        public static event Action AfterLateUpdate;
        /// <summary>Raised by Reset, so the library stand-ins drop their state.</summary>
        public static event Action Resetting;

        /// <summary>Folder of PlayerPrefs and Application.persistentDataPath.</summary>
        public static string DataPath { get; private set; }
        /// <summary>Folder that Resources.Load reads: Resources/ beside the running program.</summary>
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Set by Application.Quit; the host stops.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Starts a new run: no objects or scenes, the clock at zero, the given data folder and seed.</summary>
        public static void Reset(string dataPath = null, int seed = 0)
        {
            foreach (GameObject go in AllSceneObjects()) MarkDestroyed(go);
            s_Scenes.Clear(); s_Active = null; s_DontDestroy = null; s_Building = null;
            s_Suppress = 0; s_AssetMode = 0;
            s_Behaviours = new List<Behaviour>();
            s_StartQueue.Clear(); s_DestroyQueue.Clear(); s_TimedDestroys.Clear(); s_Pending.Clear();
            Coroutines.Clear(); Invokes.Clear(); Input.Clear(); MouseEvents.Clear();
            QuitRequested = false;
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "headless-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            PlayerPrefs.Load();
            Resources.ClearCache();
            Time.Reset();
            Application.targetFrameRate = -1;
            // The random state always starts from the given seed, zero by default, so every run
            // gives the same numbers; Unity seeds it differently at each start-up.
            Random.InitState(seed);
            Resetting?.Invoke();
        }

        /// <summary>Registers the code that creates a scene's root objects, as a scene file would.</summary>
        public static void RegisterScene(string name, Action builder) { s_Builders[name] = builder; }
        public static bool HasScene(string name) { return s_Builders.ContainsKey(name); }

        #region Frames
        public static void RunFrames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }

        public static void RunSeconds(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-5f && !QuitRequested) Frame();
        }

        /// <summary>One frame: scene loads, Starts, Update, coroutines, animation, LateUpdate, tweens, end of frame, destroys.</summary>
        public static void Frame()
        {
            // No FixedUpdate or OnGUI is ever sent in this stub's frame, unlike Unity, which sends
            // them in each frame.
            Time.Advance();
            Input.BeginFrame();
            RunSceneOps();
            RunStarts();
            MouseEvents.Dispatch();
            // Update, and LateUpdate below, go out in the order the behaviours woke, with no sort
            // by DefaultExecutionOrder; Unity orders these calls by execution order.
            foreach (Behaviour b in Live()) if (b is MonoBehaviour && b.m_Started && b.isActiveAndEnabled) Send(b, "Update");
            Invokes.Run();
            Coroutines.Resume(false);
            RunStarts();
            foreach (Behaviour b in Live()) if (!(b is MonoBehaviour) && b.isActiveAndEnabled) b.OnEngineAnimate();
            foreach (Behaviour b in Live()) if (b is MonoBehaviour && b.m_Started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            AfterLateUpdate?.Invoke();
            Coroutines.Resume(true);
            RunDestroys();
            Input.EndFrame();
        }

        private static List<Behaviour> Live()
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            return s_Behaviours.ToList();
        }

        private static void RunStarts()
        {
            while (s_StartQueue.Count > 0) {
                Component[] batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (Component c in batch) {
                    c.m_StartQueued = false;
                    if (c.m_Started || c.m_Destroyed || !((Behaviour)c).isActiveAndEnabled) continue;
                    c.m_Started = true;
                    if (Call(c, "Start", null) is IEnumerator routine) Coroutines.Start((MonoBehaviour)c, routine);
                }
            }
        }

        private static void RunDestroys()
        {
            for (int i = s_TimedDestroys.Count - 1; i >= 0; i--) {
                if (s_TimedDestroys[i].Value <= Time.time) {
                    s_DestroyQueue.Add(s_TimedDestroys[i].Key);
                    s_TimedDestroys.RemoveAt(i);
                }
            }
            while (s_DestroyQueue.Count > 0) {
                Object o = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                if (o) DestroyNow(o);
            }
        }
        #endregion

        #region Objects
        internal static void Register(GameObject go)
        {
            if (s_AssetMode > 0) { go.m_IsAsset = true; return; }
            SceneData scene = TargetScene();
            go.m_Scene = scene;
            scene.roots.Add(go.transform);
        }

        private static SceneData TargetScene()
        {
            if (s_Building != null) return s_Building;
            if (s_Active == null) {
                s_Active = new SceneData { name = "Untitled", isLoaded = true };
                s_Scenes.Add(s_Active);
            }
            return s_Active;
        }

        /// <summary>Objects created inside run as assets (prefabs): no scene, no messages.</summary>
        internal static T AsAsset<T>(Func<T> create)
        {
            s_AssetMode++;
            try { return create(); } finally { s_AssetMode--; }
        }

        /// <summary>Objects created inside get no messages until Awaken is called for them.</summary>
        internal static T Suppressed<T>(Func<T> create)
        {
            s_Suppress++;
            try { return create(); } finally { s_Suppress--; }
        }

        private static bool Live(GameObject go) { return !go.m_IsAsset && s_Suppress == 0 && !go.m_Destroyed; }
        internal static bool IsLive { get { return s_Suppress == 0; } }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var scenes = s_Scenes.ToList();
            if (s_DontDestroy != null) scenes.Add(s_DontDestroy);
            return scenes.SelectMany(s => s.roots.ToArray()).SelectMany(r => r.SelfAndDescendants()).Select(t => t.gameObject).ToList();
        }

        internal static void OnComponentAdded(Component c)
        {
            if (Live(c.gameObject) && c.gameObject.activeInHierarchy) Awaken(c);
        }

        internal static void OnActiveChanged(GameObject go, bool nowActive)
        {
            if (!Live(go)) return;
            if (nowActive) { AwakenHierarchy(go); return; }
            foreach (Transform t in go.transform.SelfAndDescendants().ToList()) {
                foreach (Component c in t.gameObject.m_Components.ToArray()) {
                    if (c.m_EnableCalled) Disable(c);
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!b.m_Awoken || b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.m_EnableCalled) Enable(b);
            else if (!b.enabled && b.m_EnableCalled) Disable(b);
        }

        /// <summary>Awake and OnEnable for every component on the active objects of a hierarchy.</summary>
        internal static void AwakenHierarchy(GameObject root)
        {
            foreach (Transform t in root.transform.SelfAndDescendants().ToList()) {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.m_Components.ToArray()) {
                    if (!c.m_Destroyed && t.gameObject.activeInHierarchy) Awaken(c);
                }
            }
        }

        private static void Awaken(Component c)
        {
            if (!c.m_Awoken) {
                c.m_Awoken = true;
                if (c is Behaviour b) s_Behaviours.Add(b);
                Send(c, "Awake");
                if (c.m_Destroyed) return;
            }
            if (c is Behaviour be && be.enabled && !c.m_EnableCalled && c.gameObject.activeInHierarchy) Enable(c);
        }

        private static void Enable(Component c)
        {
            c.m_EnableCalled = true;
            c.OnEngineEnable();
            Send(c, "OnEnable");
            if (c is MonoBehaviour && !c.m_Started && !c.m_StartQueued) {
                c.m_StartQueued = true;
                s_StartQueue.Add(c);
            }
        }

        private static void Disable(Component c)
        {
            c.m_EnableCalled = false;
            Send(c, "OnDisable");
            c.OnEngineDisable();
        }

        internal static void ChangeTransform(GameObject go, Type type)
        {
            Transform old = go.transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            go.ReplaceTransform(t);
            t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
            t.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
            else if (go.m_Scene != null) go.m_Scene.roots[go.m_Scene.roots.IndexOf(old)] = t;
            foreach (Transform child in old.m_Children) { child.m_Parent = t; t.m_Children.Add(child); }
            old.m_Destroyed = true;
        }

        internal static void Reparent(Transform t, Transform parent)
        {
            GameObject go = t.gameObject;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else go.m_Scene?.roots.Remove(t);
            t.m_Parent = parent;
            SceneData scene = parent != null ? parent.root.gameObject.m_Scene : go.m_Scene ?? (go.m_IsAsset ? null : TargetScene());
            bool asset = parent != null ? parent.root.gameObject.m_IsAsset : go.m_IsAsset;
            foreach (Transform d in t.SelfAndDescendants()) { d.gameObject.m_Scene = scene; d.gameObject.m_IsAsset = asset; }
            if (parent != null) parent.m_Children.Add(t);
            else scene?.roots.Add(t);
        }

        internal static int RootIndex(Transform t) { return t.gameObject.m_Scene?.roots.IndexOf(t) ?? 0; }
        internal static List<Transform> RootList(Transform t) { return t.gameObject.m_Scene?.roots; }

        internal static void MoveToDontDestroyOnLoad(GameObject go)
        {
            // Unity honours DontDestroyOnLoad only for root objects and warns for the rest; this
            // stub does not check for a parent.
            if (go.m_IsAsset) return;
            if (s_DontDestroy == null) s_DontDestroy = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
            go.m_Scene?.roots.Remove(go.transform);
            foreach (Transform d in go.transform.SelfAndDescendants()) d.gameObject.m_Scene = s_DontDestroy;
            s_DontDestroy.roots.Add(go.transform);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f) s_TimedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        /// <summary>OnDisable then OnDestroy for a component, or for every component of a hierarchy.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go) {
                List<Transform> all = go.transform.SelfAndDescendants().ToList();
                foreach (Transform t in all) foreach (Component c in t.gameObject.m_Components.ToArray()) if (c.m_EnableCalled) Disable(c);
                foreach (Transform t in all) foreach (Component c in t.gameObject.m_Components.ToArray()) if (c.m_Awoken) Send(c, "OnDestroy");
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                else go.m_Scene?.roots.Remove(go.transform);
                foreach (Transform t in all) MarkDestroyed(t.gameObject);
            } else if (obj is Transform tr) {
                Debug.LogError("Destroying the transform component is not allowed.");
            } else if (obj is Component c) {
                if (c.m_EnableCalled) Disable(c);
                if (c.m_Awoken) Send(c, "OnDestroy");
                c.gameObject.m_Components.Remove(c);
                if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
                c.m_Destroyed = true;
            } else {
                Send(obj, "OnDisable");
                Send(obj, "OnDestroy");
                obj.m_Destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.m_Components) {
                if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
        }
        #endregion

        #region Messages
        private static MethodInfo Find(Type type, string name, int parameterCount)
        {
            if (s_Methods.TryGetValue((type, name + parameterCount), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType) {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethod);
            }
            return s_Methods[(type, name + parameterCount)] = found;
        }

        /// <summary>Sends a message by name, as Unity does; an exception is logged and the frame goes on.</summary>
        internal static object Send(Object target, string message) { return Call(target, message, null); }

        internal static object Call(Object target, string method, object value)
        {
            if (!(target is MonoBehaviour) && !(target is ScriptableObject)) return null;
            MethodInfo m = value != null ? Find(target.GetType(), method, 1) : null;
            object[] args = m != null ? new[] { value } : null;
            if (m == null) m = Find(target.GetType(), method, 0);
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); return null; }
        }

        /// <summary>SendMessage: true when the receiver has the method.</summary>
        internal static bool Invoke(Component target, string method, object value)
        {
            if (Find(target.GetType(), method, 0) == null && Find(target.GetType(), method, 1) == null) return false;
            MethodInfo one = Find(target.GetType(), method, 1);
            if (one != null && (value == null || one.GetParameters()[0].ParameterType.IsInstanceOfType(value))) {
                try { one.Invoke(target, new[] { value }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
                return true;
            }
            Call(target, method, null);
            return true;
        }
        #endregion

        #region Scenes
        internal static Scene ActiveScene { get { return new Scene(s_Active); } }

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
        {
            if (!s_Builders.TryGetValue(name, out Action builder)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add(() => { Load(name, builder, mode); op.Complete(); });
            return op;
        }

        internal static AsyncOperation QueueUnload(SceneData scene)
        {
            // The only loaded scene can be unloaded here, which leaves no active scene; Unity
            // refuses to unload the last loaded scene.
            if (scene == null || !s_Scenes.Contains(scene)) return null;
            var op = new AsyncOperation();
            s_Pending.Add(() => { Unload(scene); op.Complete(); });
            return op;
        }

        /// <summary>Runs an action at the start of the next frame (scene loads, async loads).</summary>
        internal static void NextFrame(Action action) { s_Pending.Add(action); }

        private static void RunSceneOps()
        {
            while (s_Pending.Count > 0) {
                Action op = s_Pending[0];
                s_Pending.RemoveAt(0);
                op();
            }
        }

        private static void Load(string name, Action builder, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) foreach (SceneData old in s_Scenes.ToList()) Unload(old);
            var scene = new SceneData { name = name };
            s_Scenes.Add(scene);
            if (mode == LoadSceneMode.Single || s_Active == null) s_Active = scene;
            s_Building = scene;
            s_Suppress++;
            try { builder(); }
            finally { s_Suppress--; s_Building = null; }
            scene.isLoaded = true;
            // Awake and OnEnable in execution order, as a scene file's objects get them.
            var pending = scene.roots.ToArray().SelectMany(r => r.SelfAndDescendants())
                .Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.m_Components)
                .OrderBy(c => c.GetType().GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0).ToList();
            foreach (Component c in pending) if (!c.m_Destroyed && c.gameObject.activeInHierarchy) Awaken(c);
            SceneManager.RaiseSceneLoaded(new Scene(scene), mode);
        }

        private static void Unload(SceneData scene)
        {
            foreach (Transform root in scene.roots.ToArray()) if (!root.m_Destroyed) DestroyNow(root.gameObject);
            scene.isLoaded = false;
            s_Scenes.Remove(scene);
            if (s_Active == scene) s_Active = s_Scenes.FirstOrDefault();
            SceneManager.RaiseSceneUnloaded(new Scene(scene));
        }
        #endregion
    }
}
