// Stand-in for Unity 4's UnityEngine (Camera, colliders, Physics, Rigidbody, Animation, NavMeshAgent, audio, Renderer), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float nearClipPlane { get; set; } = 0.3f;

        public Rect pixelRect
        {
            get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
        }
        public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

        public static Camera main
        {
            get
            {
                foreach (Component c in EngineHost.comps)
                    if (c is Camera cam && !cam.destroyed && cam.enabled && cam.gameObject.tag == "MainCamera" && cam.gameObject.activeInHierarchy)
                        return cam;
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }

        // Half height of the view at a depth along forward.
        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * depth;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hy = HalfHeight(l.z), hx = hy * aspect;
            Rect pr = pixelRect;
            return new Vector3(pr.x + (l.x / hx + 1f) * 0.5f * pr.width, pr.y + (l.y / hy + 1f) * 0.5f * pr.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            float nx = (position.x - pr.x) / pr.width * 2f - 1f, ny = (position.y - pr.y) / pr.height * 2f - 1f;
            float hy = HalfHeight(position.z), hx = hy * aspect;
            return transform.position + transform.rotation * new Vector3(nx * hx, ny * hy, position.z);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return orthographic ? new Ray(p, transform.forward) : new Ray(transform.position, p - transform.position);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }

        public Bounds bounds
        {
            get
            {
                LocalBox(out Vector3 c, out Vector3 s);
                Transform t = transform;
                var b = new Bounds(t.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(t.TransformPoint(c + Vector3.Scale(s * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return b;
            }
        }

        // Slab test in the collider's local space; a ray starting inside or on the box misses it.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Transform t = transform;
            Vector3 sc = t.lossyScale;
            if (sc.x == 0f || sc.y == 0f || sc.z == 0f) return false;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = Vector3.Scale(Transform.Inv(sc), inv * ray.direction);
            LocalBox(out Vector3 c, out Vector3 s);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float oi = Get(o, i), di = Get(d, i), half = Math.Abs(Get(s, i)) * 0.5f;
                float lo = Get(c, i) - half, hi = Get(c, i) + half;
                if (oi < lo || oi > hi) inside = false;
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (inside || axis < 0 || tmin <= 0f || tmin > maxDistance) return false;
            hitInfo.point = ray.GetPoint(tmin);
            hitInfo.distance = tmin;
            hitInfo.collider = this;
            return true;
        }
        static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    // Treated as its bounding box: 2r across, height along its direction axis (0 = X, 1 = Y, 2 = Z).
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        /// <summary>
        /// Unity tests rays against the real capsule with rounded ends, so a ray passing near a
        /// corner of this box can hit here where Unity would miss.
        /// </summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = 2f * radius, h = Math.Max(height, d);
            s = new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Unity lets the game assign Physics.gravity; here it is read-only and fixed at the
        /// default.
        /// </summary>
        public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }
        // as Unity's default layers: everything but "Ignore Raycast" (layer 2)
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Component c in EngineHost.comps)
            {
                if (!(c is Collider col) || col.destroyed || !col.enabled || !col.gameObject.activeInHierarchy) continue;
                if (col.gameObject.layer == 2) continue;
                if (col.Raycast(ray, out RaycastHit h, distance) && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        Vector3 accel;
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: accel += force / mass; break;
                case ForceMode.Acceleration: accel += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        internal void Tick(float dt)
        {
            Vector3 a = accel;
            accel = Vector3.zero;
            if (isKinematic) return;
            if (useGravity) a += Physics.gravity;
            velocity += a * dt;
            transform.position += velocity * dt;
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    // Every clip is a blank placeholder one second long.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState current;
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                // an empty name gets a detached state that never plays
                if (string.IsNullOrEmpty(name)) return new AnimationState(this, "");
                // Unity's indexer gives null for a name with no clip; here any nonempty name gets
                // a state, created on first use.
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState(this, name);
                return s;
            }
        }
        public bool Play(string animation)
        {
            // Unity's Play returns false when no clip has that name; here any nonempty name starts
            // playing and returns true.
            if (string.IsNullOrEmpty(animation)) return false;
            current = this[animation];
            current.startTime = Time.time;
            return true;
        }
        public bool IsPlaying(string name) { return current != null && current.name == name && current.Playing; }
        public bool isPlaying { get { return current != null && current.Playing; } }
        public void Stop() { current = null; }
        internal bool IsCurrent(AnimationState s) { return ReferenceEquals(current, s); }
    }

    public class AnimationState
    {
        readonly Animation owner;
        internal float startTime;
        internal AnimationState(Animation owner, string name) { this.owner = owner; this.name = name; }

        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get { return 1f; } }
        public WrapMode wrapMode { get; set; }
        internal WrapMode Mode { get { WrapMode m = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode; return m == WrapMode.Default ? WrapMode.Once : m; } }
        public float time
        {
            get { return owner.IsCurrent(this) ? (Time.time - startTime) * speed : 0f; }
            set { startTime = Time.time - (speed != 0f ? value / speed : 0f); }
        }
        internal bool Playing { get { return Mode != WrapMode.Once || (Time.time - startTime) * speed < length; } }
    }

    // Walks straight at the destination; no navigation mesh.
    public class NavMeshAgent : Behaviour
    {
        Vector3 dest;
        bool path, stopped;
        public float speed { get; set; } = 3.5f;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public Vector3 destination { get { return dest; } set { SetDestination(value); } }
        public bool hasPath { get { return path; } }

        public bool SetDestination(Vector3 target) { dest = target; path = true; stopped = false; return true; }
        public void Stop() { stopped = true; }

        internal void Tick(float dt)
        {
            if (!enabled || stopped || !updatePosition || !path || dt <= 0f) return;
            Vector3 p = transform.position, next = Vector3.MoveTowards(p, dest, speed * dt);
            Vector3 flat = new Vector3(dest.x - p.x, 0f, dest.z - p.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
            transform.position = next;
            if (Vector3.Distance(next, dest) < 1e-4f) path = false;
        }
    }

    // Plays nothing; keeps the settings and a playing flag.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Unity's isPlaying turns false when a non-looping clip ends, and Play with no clip plays
        /// nothing; here the flag stays true until Stop, even when clip is null.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        Material m_material;
        public bool enabled { get; set; } = true;
        public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }
}
