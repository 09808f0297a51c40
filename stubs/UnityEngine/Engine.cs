// Stand-in for Unity 4's UnityEngine (the host loop, messages, scenes, resources, Time, Input, Screen, Application, Debug, Random), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    // Does Unity's part: the host registers scenes and resources, loads a scene and runs frames.
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();   // scene objects, creation order
        internal static readonly List<Component> comps = new List<Component>();       // scene components, creation order
        internal static bool assetMode;
        static int building;
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<Object, Func<Object>> prefabs = new Dictionary<Object, Func<Object>>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingLoad;
        static AsyncOperation pendingOp;
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string PersistentDataPath { get; set; } = DefaultDataPath();
        // Unity logs an exception thrown by a script message and goes on; set this to rethrow instead.
        public static bool RethrowExceptions { get; set; }

        static string DefaultDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game");
        }

        public static void RegisterResource(string path, Func<Object> factory) { resources[path] = factory; assets.Remove(path); }
        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        // Runs a builder: no messages until the outermost one returns, then Awake+OnEnable in order.
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { if (--building == 0) FlushPending(); }
        }
        static void FlushPending()
        {
            while (pending.Count > 0)
            {
                MonoBehaviour[] list = pending.ToArray();
                pending.Clear();
                foreach (MonoBehaviour mb in list) { mb.queued = false; Sync(mb); }
            }
        }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action builder)) throw new ArgumentException("Unknown scene: " + name);
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
            Application.loadedLevelName = name;
            Build(builder);
        }
        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingLoad = name;
            pendingOp = op;
        }

        public static void Frame(float deltaTime)
        {
            objects.RemoveAll(o => o.destroyed);
            comps.RemoveAll(c => c.destroyed);
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                AsyncOperation op = pendingOp;
                pendingLoad = null;
                pendingOp = null;
                LoadScene(name);
                // The scene loads at once inside Frame, so an AsyncOperation goes straight from
                // progress 0 to done; Unity loads it in the background and raises progress along
                // the way.
                if (op != null) op.Finish();
            }
            // No FixedUpdate message is ever sent, and agents and bodies advance once per frame by
            // the scaled deltaTime; Unity runs physics and FixedUpdate on a fixed timestep.
            foreach (Component c in comps.ToArray())
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
                if (c is NavMeshAgent agent) agent.Tick(Time.deltaTime);
                else if (c is Rigidbody body) body.Tick(Time.deltaTime);
            }
            List<MonoBehaviour> snap = Running(false);
            foreach (MonoBehaviour mb in snap)
                if (mb.live && !mb.started) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in snap)
                if (mb.live && mb.started) Call(mb, "Update");
            AdvanceCoroutines();
            foreach (MonoBehaviour mb in Running(true))
                if (mb.live) Call(mb, "LateUpdate");
            touches.Clear();
            axes.Clear();
        }
        static List<MonoBehaviour> Running(bool startedOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (Component c in comps)
                if (c is MonoBehaviour mb && mb.live && !mb.destroyed && (!startedOnly || mb.started)) list.Add(mb);
            return list;
        }

        public static void SetTouches(params Touch[] t) { touches.Clear(); touches.AddRange(t); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static void Quit()
        {
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnApplicationQuit");
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); comps.Clear(); pending.Clear(); coroutines.Clear();
            resources.Clear(); assets.Clear(); prefabs.Clear(); scenes.Clear();
            pendingLoad = null; pendingOp = null;
            touches.Clear(); axes.Clear();
            building = 0; assetMode = false;
            Time.time = 0f; Time.deltaTime = 0f; Time.timeScale = 1f; Time.frameCount = 0;
            Application.loadedLevelName = "";
            Platform = RuntimePlatform.LinuxPlayer;
        }

        // ---- resources and instantiation ----
        internal static Object Load(string path)
        {
            if (path == null) return null;
            if (assets.TryGetValue(path, out Object a)) return a;
            if (!resources.TryGetValue(path, out Func<Object> factory)) return null;
            bool saved = assetMode;
            assetMode = true;
            try { a = factory(); }
            finally { assetMode = saved; }
            assets[path] = a;
            if (a is GameObject) prefabs[a] = factory;
            return a;
        }

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!prefabs.TryGetValue(original, out Func<Object> factory))
                throw new NotSupportedException("Only prefabs from Resources can be instantiated: " + original.name);
            var src = (GameObject)original;
            GameObject copy = null;
            Build(() =>
            {
                copy = (GameObject)factory();
                copy.name = original.name + "(Clone)";
                Transform t = copy.transform, o = src.transform;
                t.localPosition = o.localPosition;
                t.localRotation = o.localRotation;
                t.localScale = o.localScale;
                copy.SetActive(src.activeSelf);
            });
            return copy;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The most derived declaration with that name and at most one parameter.
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
            methods[(type, name)] = m;
            return m;
        }

        internal static void Call(MonoBehaviour mb, string name) { Send(mb, name, null); }

        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            Guard(() =>
            {
                if (m.Invoke(mb, args) is IEnumerator routine) StartCoroutine(mb, routine);
            });
            return true;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                if (RethrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
                Debug.LogException(e);
            }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object.
        internal static void Sync(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.dying || mb.gameObject == null || !mb.gameObject.inScene) return;
            if (building > 0)
            {
                if (!mb.queued) { mb.queued = true; pending.Add(mb); }
                return;
            }
            bool active = mb.gameObject.activeInHierarchy;
            if (!mb.awoken)
            {
                if (!active) return;
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed || mb.dying) return;
                active = mb.gameObject.activeInHierarchy;
            }
            bool want = active && mb.enabled;
            if (want == mb.live) return;
            mb.live = want;
            if (!active) StopCoroutines(mb);   // deactivating an object stops its coroutines
            Call(mb, want ? "OnEnable" : "OnDisable");
        }

        internal static void SyncTree(GameObject go)
        {
            if (!go.inScene) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Sync(mb);
            foreach (Transform child in go.transform.kids.ToArray()) SyncTree(child.gameObject);
        }

        // ---- destruction ----
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed || obj.dying) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Gather(go, all);
                foreach (GameObject g in all) g.dying = true;
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray()) Disable(c);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray()) Finish(c);
                go.transform.DetachFromParent();
                foreach (GameObject g in all) g.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of " + c.name); return; }
                Disable(c);
                Finish(c);
                c.gameObject?.Detach(c);
            }
            else obj.destroyed = true;
        }
        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform k in go.transform.kids.ToArray()) Gather(k.gameObject, all);
        }
        static void Disable(Component c)
        {
            c.dying = true;
            if (!(c is MonoBehaviour mb)) return;
            StopCoroutines(mb);
            if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
        }
        static void Finish(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
            c.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (routine == null) { co.done = true; return co; }
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }
        static void Step(Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more) { co.done = true; return; }
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }
        static void AdvanceCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                MonoBehaviour o = co.owner;
                if (o.destroyed || o.dying || !o.gameObject.activeInHierarchy) { co.done = true; continue; }
                // Coroutines of a disabled behaviour wait here until it is enabled again; Unity
                // keeps them running while the object stays active.
                if (!o.enabled) continue;
                object w = co.wait;
                bool ready = w is WaitForSeconds ? Time.time >= co.resumeAt
                    : w is AsyncOperation op ? op.isDone
                    : w is Coroutine inner ? inner.done
                    : true;
                if (ready) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        internal void Finish() { isDone = true; progress = 1f; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        /// <summary>
        /// Touch members can be set here so the host can build touches, and the constructor leaves
        /// deltaTime at 0; in Unity 4 these members are read-only.
        /// </summary>
        public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase) : this()
        {
            this.fingerId = fingerId;
            this.position = position;
            this.deltaPosition = deltaPosition;
            this.phase = phase;
        }
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static int touchCount { get { return EngineHost.touches.Count; } }
        public static Touch GetTouch(int index) { return EngineHost.touches[index]; }
        public static float GetAxis(string axisName)
        {
            // An axis with no value set this frame reads 0 here; Unity reports an error for an
            // axis name that is not set up in its input settings.
            return EngineHost.axes.TryGetValue(axisName, out float v) ? v : 0f;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static void LoadLevel(string name) { EngineHost.RequestLoad(name, null); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            EngineHost.RequestLoad(name, op);
            return op;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.Load(path); }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go only to standard error; Unity writes them to its console and log file.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        static int nextLayer = 8;

        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            lock (layers)
            {
                if (!layers.TryGetValue(layerName, out int n))
                {
                    // An unknown name is given the next free layer from 8 up to 31; Unity returns
                    // -1 for any name not defined in its layer settings.
                    if (nextLayer > 31) return -1;
                    layers[layerName] = n = nextLayer++;
                }
                return n;
            }
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        static int m_seed;

        public static int seed
        {
            get { return m_seed; }
            set { m_seed = value; rng = new System.Random(value); }
        }
        // float range includes max
        public static float value { get { return rng.Next(0, 16777217) / 16777216f; } }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type and two-type forms exist here; Unity also has a three-type
        /// constructor.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
