// Stand-in for Unity 4's UnityEngine (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed, dying;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool da = Dead(a), db = Dead(b);
            return da || db ? da && db : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return EngineHost.Instantiate(original); }
        /// <summary>
        /// In this stub Destroy acts at once, the same as DestroyImmediate. Unity's Destroy defers
        /// destruction to the end of the current frame, so the object stays usable until then.
        /// </summary>
        public static void Destroy(Object obj) { EngineHost.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.dontDestroy = true;
        }
        /// <summary>
        /// This search and FindObjectsOfType look only at components, so a GameObject type never
        /// matches here. In Unity these methods also find GameObjects when given that type.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in EngineHost.comps)
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
            return null;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (Component c in EngineHost.comps)
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) list.Add(c);
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        internal bool dontDestroy;
        bool m_active = true;
        Transform m_transform;

        public int layer { get; set; }
        /// <summary>
        /// This stub accepts any string as a tag. Unity rejects, with an error, a tag that is not
        /// defined in its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            inScene = !EngineHost.assetMode;
            if (inScene) EngineHost.objects.Add(this);
            m_transform = new Transform();
            Attach(m_transform);
        }

        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && !destroyed && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (m_active == value || destroyed) return;
            m_active = value;
            EngineHost.SyncTree(this);
        }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (inScene) EngineHost.comps.Add(c);
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return null;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) EngineHost.Sync(mb);
            return c;
        }
        internal void Detach(Component c) { components.RemoveAll(x => ReferenceEquals(x, c)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (Transform child in m_transform.kids.ToArray())
                if ((t = child.gameObject.GetComponentInChildren<T>()) != null) return t;
            return null;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) found |= EngineHost.Send(mb, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public Camera camera { get { return GetComponent<Camera>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go != null ? go.transform : null; } }
        public override string name { get { return go != null ? go.name : ""; } set { if (go != null) go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }

        public Camera camera { get { return go.camera; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Animation animation { get { return go.animation; } }
        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return go.collider; } }
        public AudioSource audio { get { return go.audio; } }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb) EngineHost.Sync(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // awoken: Awake sent; live: OnEnable sent and no OnDisable since; started: Start sent
        internal bool awoken, live, started, queued;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal bool done;
    }

    public class Transform : Component
    {
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;
        Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Norm(value); } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }

        public Vector3 position
        {
            get { return par == null ? lp : par.TransformPoint(lp); }
            set { lp = par == null ? value : par.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return par == null ? lr : Quaternion.Norm(par.rotation * lr); }
            set { lr = Quaternion.Norm(par == null ? value : Quaternion.Inverse(par.rotation) * Quaternion.Norm(value)); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 v) { return position + rotation * Vector3.Scale(lossyScale, v); }
        public Vector3 InverseTransformPoint(Vector3 v)
        {
            return Vector3.Scale(Inv(lossyScale), Quaternion.Inverse(rotation) * (v - position));
        }
        internal static Vector3 Inv(Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
        }

        // keeps the world position, rotation and (without skew) scale
        public Transform parent
        {
            get { return par; }
            set { Reparent(value); }
        }
        void Reparent(Transform p)
        {
            if (ReferenceEquals(p, par)) return;
            for (Transform t = p; t != null; t = t.par)
                if (ReferenceEquals(t, this)) { Debug.LogError("Cannot parent " + name + " under its own child"); return; }
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (par != null) par.kids.RemoveAll(x => ReferenceEquals(x, this));
            par = p;
            if (p != null) p.kids.Add(this);
            position = wp;
            rotation = wr;
            ls = par == null ? wsc : Vector3.Scale(wsc, Inv(par.lossyScale));
            if (wasActive != gameObject.activeInHierarchy) EngineHost.SyncTree(gameObject);
        }
        internal void DetachFromParent()
        {
            if (par != null) par.kids.RemoveAll(x => ReferenceEquals(x, this));
            par = null;
        }


        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string seg in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform k in t.kids) if (k.name == seg) { next = k; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
        public void Translate(Vector3 translation) { position += rotation * translation; }
    }
}
