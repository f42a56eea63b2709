// Stand-in for the Unity engine, which can't be had here and is not rebuilt: only the members the
// game's scripts call, plus Host, which does the engine's part (scenes, frames, input, contacts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Host.Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f) => Host.dying.Add((obj, Host.now + t));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this, name = name };
            // Public lists start empty, as the engine's serializer leaves them.
            foreach (var f in typeof(T).GetFields())
                if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Host.Live.FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.Live.FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        /// <summary>
        /// MemberwiseClone copies fields shallowly: a copied component's references to objects
        /// inside the prefab still point at the prefab's own objects, and lists are shared, unlike
        /// Unity's Instantiate, which remaps references within the copied hierarchy and gives the
        /// copy its own lists.
        /// </summary>
        internal Component CopyTo(GameObject g) { var c = (Component)MemberwiseClone(); c.gameObject = g; return c; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Host.Step(new Host.Routine { owner = this, steps = routine });
    }

    public class Transform : Component
    {
        internal Vector3 local;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation = Quaternion.identity;

        // A child keeps its offset from its parent; rotation is not inherited.
        public Vector3 position
        {
            get => up == null ? local : up.position + local;
            set => local = up == null ? value : value - up.position;
        }

        public Transform parent
        {
            get => up;
            set { var at = position; up?.children.Remove(this); up = value; value?.children.Add(this); position = at; }
        }

        public Transform root => up == null ? this : up.root;
        public void Translate(Vector3 v) => position = position + rotation * v;
        public void Rotate(Vector3 euler) => rotation = rotation * Quaternion.Euler(euler.x, euler.y, euler.z);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion Turn(float degrees, float ax, float ay, float az)
        {
            float half = degrees * MathF.PI / 360f, s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z) => Turn(y, 0, 1, 0) * Turn(x, 1, 0, 0) * Turn(z, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        // Mass 1: an impulse changes the velocity by the force, less with distance, to nothing at radius.
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwards, ForceMode mode)
        {
            var away = transform.position - position;
            float d = away.magnitude;
            if (d <= radius)
                velocity = velocity + (d > 0 ? away * (1f / d) : Vector3.up) * (force * (1f - d / radius));
        }
    }

    // Every collider is a sphere of its radius at its object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
        internal bool Touches(Vector3 at, float r) => Vector3.Distance(transform.position, at) < radius + r;
    }

    public class Collision
    {
        public readonly GameObject gameObject;
        public Collision(GameObject other) { gameObject = other; }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Host.Colliders().Where(c => c.Touches(position, radius)).ToArray();
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
    }

    public class Camera : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Sprite : Object { }

    public static class Debug
    {
        /// <summary>
        /// Messages collect in Host.Log for the reader to print, instead of going to Unity's
        /// console and log file.
        /// </summary>
        public static void Log(object message) => Host.Log.Add(message?.ToString());
    }

    public static class Random
    {
        internal static System.Random source = new System.Random();
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// An axis never set reads 0 here; Unity throws for an axis name missing from its input
        /// settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only and Host.Reset wipes them, whereas Unity keeps them on disk
        /// between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The engine's part, for the start and the tests: the build's scenes, frames, input, prefabs, clicks.
    /// </summary>
    public static class Host
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> dying = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int pending = -1;
        internal static float now;

        /// <summary>What the scripts logged, oldest first; the reader may clear it.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>The loaded scene's objects, active or not; prefabs are not among them.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;
        public static string Scene { get; private set; }
        internal static IEnumerable<GameObject> Live => objects.Where(g => g.activeInHierarchy);

        /// <summary>Forgets scenes, objects, prefs, input and time, as a fresh start of the game.</summary>
        public static void Reset()
        {
            foreach (var list in new IList[] { objects, dying, routines, scenes, Log }) list.Clear();
            touching.Clear();
            Input.axes.Clear();
            Input.down.Clear();
            PlayerPrefs.DeleteAll();
            pending = -1;
            now = 0;
            Scene = null;
            Time.timeScale = AudioListener.volume = 1f;
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        internal static void Load(int index) => pending = index;
        internal static void Load(string name) => pending = scenes.FindIndex(s => s.name == name);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void Press(KeyCode key) => Input.down.Add(key);

        /// <summary>Takes an object and its children out of the scene, to be copied by Instantiate.</summary>
        public static GameObject MakePrefab(GameObject g)
        {
            objects.Remove(g);
            foreach (var c in g.transform.children) MakePrefab(c.gameObject);
            return g;
        }

        /// <summary>Clicks the named button; false when it is hidden, locked or not there.</summary>
        public static bool Click(string name)
        {
            var b = Live.Select(g => g.GetComponent<UI.Button>()).FirstOrDefault(b => b && b.gameObject.name == name);
            if (!b || !b.interactable) return false;
            Guard(b.onClick.Invoke);
            return true;
        }

        /// <summary>Plays the given seconds of real time at 60 frames a second.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
        }

        public static void Frame(float length = 1f / 60)
        {
            if (pending >= 0)
            {
                objects.Clear(); routines.Clear(); dying.Clear(); touching.Clear();
                Scene = scenes[pending].name;
                var build = scenes[pending].build;
                pending = -1;
                build();
            }
            Time.deltaTime = length * Time.timeScale;
            now += Time.deltaTime;

            var scripts = Live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            // Awake runs at the next frame, for every live script at once, unlike Unity, which
            // calls it as each object is created or instantiated.
            foreach (var m in scripts.Where(m => !m.awoken)) { m.awoken = true; Send(m, "Awake"); }
            foreach (var m in scripts.Where(m => m.enabled && !m.started)) { m.started = true; Send(m, "Start"); }
            foreach (var m in scripts.Where(m => m.enabled && m.started)) Send(m, "Update");

            foreach (var body in Live.Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;

            Contacts();

            foreach (var r in routines.ToList())
                if (r.owner.destroyed) routines.Remove(r);
                else if (r.due <= now) Step(r);

            foreach (var d in dying.Where(d => d.due <= now).ToList())
            {
                dying.Remove(d);
                Gone(d.obj);
            }
            Input.down.Clear();
        }

        internal static List<Collider> Colliders() =>
            Live.SelectMany(g => g.components.OfType<Collider>()).ToList();

        static void Contacts()
        {
            var all = Colliders();
            var moving = all.Where(c => c.GetComponent<Rigidbody>()).ToList();
            var seen = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < moving.Count; i++)
            {
                var a = moving[i];
                foreach (var b in all)
                {
                    // Only pairs with a body touch; a pair of two bodies is taken once, from the first.
                    int k = moving.IndexOf(b);
                    if (k >= 0 && k <= i) continue;
                    if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !a.Touches(b.transform.position, b.radius)) continue;
                    seen.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendAll(a.gameObject, "OnTriggerEnter", b);
                        SendAll(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        // Only the enter message is sent: the bodies pass through each other with
                        // no push or velocity change, and no Stay or Exit message follows, unlike
                        // Unity.
                        SendAll(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                        SendAll(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                    }
                }
            }
            touching = seen;
        }

        static void SendAll(GameObject g, string message, object arg)
        {
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList()) Send(m, message, arg);
        }

        // Messages are found by name, public or not; an exception is logged and the frame goes on.
        static void Send(MonoBehaviour m, string message, object arg = null)
        {
            if (m.destroyed || !m.gameObject.activeInHierarchy) return;
            var method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) Guard(() => method.Invoke(m, arg == null ? null : new[] { arg }));
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                var cause = e is TargetInvocationException t ? t.InnerException : e;
                Debug.Log(cause.GetType().Name + ": " + cause.Message);
            }
        }

        internal static void Step(Routine r)
        {
            bool more = false;
            Guard(() => more = r.steps.MoveNext());
            routines.Remove(r);
            if (!more) return;
            r.due = now + (r.steps.Current is WaitForSeconds w ? w.seconds : 0f);
            routines.Add(r);
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var g = new GameObject(original.name) { tag = original.tag };
            g.SetActive(original.activeSelf);
            g.transform.parent = parent;
            g.transform.local = original.transform.local;
            g.transform.rotation = original.transform.rotation;
            foreach (var c in original.components.Where(c => c is not Transform)) g.components.Add(c.CopyTo(g));
            foreach (var child in original.transform.children) Copy(child.gameObject, g.transform);
            return g;
        }

        static void Gone(Object obj)
        {
            obj.destroyed = true;
            if (obj is not GameObject g) return;
            objects.Remove(g);
            g.transform.parent = null;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var child in g.transform.children.ToList()) Gone(child.gameObject);
        }
    }
}
