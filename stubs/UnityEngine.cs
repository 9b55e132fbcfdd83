// A plain stand-in of the Unity engine, which no registry serves: only the members that src/Assets,
// the example and the tests call, doing their real work, and Engine.Frame(), which runs one frame as Unity would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// As a record struct, == compares exactly here, while Unity's Vector3 == treats vectors less
    /// than about 1e-5 apart as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * MathF.PI / 360, s = MathF.Sin(half) / Vector3.Distance(axis, Vector3.zero);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
        }

        // Unity turns about z, then x, then y.
        public static Quaternion Euler(Vector3 euler) =>
            AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, new Vector3(1, 0, 0)) * AngleAxis(euler.z, Vector3.forward);

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Turns from towards to along the shortest arc, by maxDegreesDelta at most.
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
            if (dot < 0)
            {
                to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
                dot = -dot;
            }
            float half = MathF.Acos(MathF.Min(dot, 1)), angle = half * 360 / MathF.PI;
            if (angle <= maxDegreesDelta)
                return to;
            float t = maxDegreesDelta / angle, sin = MathF.Sin(half);
            float a = MathF.Sin((1 - t) * half) / sin, b = MathF.Sin(t * half) / sin;
            return new Quaternion(a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);
        public static Color blue => new Color(0, 0, 1, 1);
    }

    public class Material { }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        static readonly int[] permutation = MakePermutation();

        static int[] MakePermutation()
        {
            var random = new System.Random(1);
            return Enumerable.Range(0, 256).OrderBy(i => random.Next()).ToArray();
        }

        // Gradient noise: a unit gradient at each whole point, blended smoothly between the four around (x, y).
        public static float PerlinNoise(float x, float y)
        {
            int xi = (int)MathF.Floor(x), yi = (int)MathF.Floor(y);
            float fx = x - xi, fy = y - yi, u = Fade(fx), v = Fade(fy);
            float bottom = Lerp(Gradient(xi, yi, fx, fy), Gradient(xi + 1, yi, fx - 1, fy), u);
            float top = Lerp(Gradient(xi, yi + 1, fx, fy - 1), Gradient(xi + 1, yi + 1, fx - 1, fy - 1), u);
            return Math.Clamp(Lerp(bottom, top, v) * MathF.Sqrt(0.5f) + 0.5f, 0, 1);
        }

        static float Gradient(int xi, int yi, float dx, float dy)
        {
            float angle = permutation[(permutation[xi & 255] + yi) & 255] * MathF.PI / 128;
            return MathF.Cos(angle) * dx + MathF.Sin(angle) * dy;
        }

        static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float r = MathF.Sqrt((float)random.NextDouble()), angle = (float)random.NextDouble() * 2 * MathF.PI;
                return new Vector2(r * MathF.Cos(angle), r * MathF.Sin(angle));
            }
        }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// This is fixed at 0.02 s, with one FixedUpdate per frame. In Unity, deltaTime varies with
        /// the frame rate and FixedUpdate may run zero or several times in a frame.
        /// </summary>
        public const float deltaTime = 0.02f;
    }

    public enum KeyCode { E, Q, T }

    // The host sets the axes, which hold, and presses keys and buttons by name for one frame.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void Press(string name) => pressed.Add(name);
        /// <summary>
        /// An axis or button that was never set gives 0 or false here, unlike Unity, which throws
        /// ArgumentException for a name not set up in its Input Manager.
        /// </summary>
        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        public static bool GetButtonDown(string name) => pressed.Contains(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public class GameObject
    {
        public string name, tag = "Untagged";
        public readonly Transform transform;
        public readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        /// <summary>
        /// This only sets the flag. Unity also calls OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake runs here, unlike Unity, which calls Awake as the component is added to an
            // active object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// Any tag is accepted here and an unknown one gives an empty array, unlike Unity, which
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    // World position and rotation; a child keeps its own position.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            // A null parent throws here and a former parent keeps this child in its list. Unity
            // accepts null and detaches the child from its old parent.
            set { parentTransform = value; value.children.Add(this); }
        }

        public Quaternion localRotation
        {
            set => rotation = parent == null ? value : parent.rotation * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
    }

    // No animation controller consumes a trigger here, so each trigger set stays in the set.
    public class Animator : Component
    {
        public float speed = 1;
        public HashSet<string> triggers = new HashSet<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Light : Component
    {
        public float range, intensity;
    }

    public class AudioSource : Component
    {
        public int plays;
        /// <summary>
        /// This only counts calls in this stub; Unity plays the clip.
        /// </summary>
        public void Play() => plays++;
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        public static void Frame()
        {
            if (SceneManagement.SceneManager.pending != null)
            {
                objects.Clear();
                touching.Clear();
                string scene = SceneManagement.SceneManager.pending;
                SceneManagement.SceneManager.pending = null;
                SceneManagement.SceneManager.builders[scene]();
            }
            Time.time += Time.deltaTime;
            Send("FixedUpdate");

            var now = new HashSet<(GameObject, GameObject)>();
            var bodies = objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
            for (int i = 0; i < bodies.Count; i++)
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    Collider a = bodies[i], b = bodies[j];
                    // Any two colliders nearer than their radii summed count as touching here.
                    // Unity sends OnTriggerEnter only when one of them is a trigger and a
                    // Rigidbody is involved.
                    if (Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius
                        && now.Add((a.gameObject, b.gameObject)) && !touching.Contains((a.gameObject, b.gameObject)))
                    {
                        Send(a.gameObject, "OnTriggerEnter", b);
                        Send(b.gameObject, "OnTriggerEnter", a);
                    }
                }
            touching = now;

            Send("Update");
            Input.pressed.Clear();
        }

        // Start runs once, before a behaviour's first FixedUpdate or Update.
        static void Send(string message)
        {
            foreach (var behaviour in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                if (behaviour.gameObject.activeSelf)
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    Call(behaviour, message);
                }
        }

        static void Send(GameObject target, string message, Collider other)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
                Call(behaviour, message, other);
        }

        static void Call(MonoBehaviour behaviour, string message, params object[] arguments) =>
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, arguments);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // The host registers a builder for each scene; a load is carried out at the start of the next frame.
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending;
        public static void LoadScene(string name) => pending = name;
    }
}
