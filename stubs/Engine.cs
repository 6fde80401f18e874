// A plain stand-in for the Unity engine, the host that loads these scripts and that can't be had
// here: only the members the scripts call, written from their calls, and Host, the host's own side
// (input, serialized fields, running frames). It makes no picture, sound or device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public enum Space { World, Self }
    public enum KeyCode { Space }
    public struct LayerMask { }
    public class Collision2D { }
    public class AudioClip : Object { }
    public class Camera : Component { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Unity turns about z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));

        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * MathF.PI / 360, s = MathF.Sin(half) / MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(p.x, p.y, p.z);
        }
    }

    public class Object
    {
        public static GameObject Instantiate(GameObject original) =>
            Host.Clone(original, null, original.transform.position, original.transform.rotation);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Host.Clone(original, null, position, rotation);
        public static GameObject Instantiate(GameObject original, Transform parent) =>
            Host.Clone(original, parent, default, default);
        /// <summary>
        /// Takes only a GameObject and no delay, unlike Unity's Destroy, which also accepts
        /// components and a delay.
        /// </summary>
        public static void Destroy(GameObject obj) => Host.doomed.Add(obj);
        public static T FindObjectOfType<T>() where T : Component => FindFirstObjectByType<T>();
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        public static T FindFirstObjectByType<T>() where T : Component =>
            Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = Host.Attach(this, new Transform());
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;
        public T AddComponent<T>() where T : Component, new() => Host.Add<T>(this);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Switching off sends no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            var tree = Tree().ToList();
            var was = tree.Select(o => o.activeInHierarchy).ToList();
            activeSelf = value;
            for (int i = 0; i < tree.Count; i++)
                if (!was[i] && tree[i].activeInHierarchy) Host.Wake(tree[i]);
        }

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Setting the parent keeps the world position and rotation, as in Unity.
        public Transform parent
        {
            get => parentTransform;
            // A move out of an inactive parent sends no Awake or OnEnable here, unlike Unity,
            // where an object made active by its new parent is woken.
            set { var (p, r) = (position, rotation); SetParentLocal(value); SetPositionAndRotation(p, r); }
        }

        internal void SetParentLocal(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        // Setting up turns the object about z only: the game is flat.
        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.Euler(0, 0, MathF.Atan2(-value.x, value.y) * 180 / MathF.PI);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            SetPositionAndRotation(point + turn * (position - point), turn * rotation);
        }
    }

    // A circle; Unity's own colliders have their shapes in subclasses.
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        public bool isTrigger, enabled = true;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Makes no sound, and isPlaying stays true until Play is called with no clip; in Unity it
        /// turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 s for every frame, unlike Unity, where outside FixedUpdate it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Input
    {
        /// <summary>
        /// An axis never set gives 0 here, unlike Unity, which throws an ArgumentException for an
        /// axis not defined in its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) => Host.axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
    }

    public static class Application
    {
        /// <summary>
        /// Only sets Host.quit and stops nothing, unlike Unity's Quit, which closes a built player.
        /// </summary>
        public static void Quit() => Host.quit = true;
    }

    /// <summary>
    /// The host's side: it builds the scene, sets input and runs the frames. Each frame is one fixed
    /// step: Start for new scripts, FixedUpdate, physics, Update, coroutines, then what was destroyed goes.
    /// </summary>
    public static class Host
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        public static bool quit;
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<(MonoBehaviour script, IEnumerator routine, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frames;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static float time => frames * Time.deltaTime;

        public static void Reset()
        {
            objects.Clear(); doomed.Clear(); axes.Clear(); keys.Clear(); routines.Clear(); touching.Clear();
            frames = 0; scene = null; quit = false;
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keys.Add(key); else keys.Remove(key);
        }

        /// <summary>Sets fields by name, public or private, as loading a scene does.</summary>
        public static void Set(object target, params (string field, object value)[] fields)
        {
            foreach (var (field, value) in fields) target.GetType().GetField(field, Members).SetValue(target, value);
        }

        /// <summary>Adds a component with its fields set before it wakes, as loading a scene does.</summary>
        public static T Add<T>(GameObject o, params (string field, object value)[] fields) where T : Component, new()
        {
            var component = Attach(o, new T());
            Set(component, fields);
            if (o.activeInHierarchy) Wake(component);
            return component;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)MathF.Round(seconds / Time.deltaTime); n > 0; n--)
            {
                frames++;
                foreach (var script in Scripts().Where(s => !s.started))
                {
                    script.started = true;
                    Send(script, "Start");
                }
                foreach (var script in Scripts().Where(s => s.started)) Send(script, "FixedUpdate");
                Physics();
                foreach (var script in Scripts().Where(s => s.started)) Send(script, "Update");
                foreach (var r in routines.Where(r => time >= r.wake - 0.001f).ToList())
                {
                    routines.Remove(r);
                    if (r.script.gameObject.activeInHierarchy) Resume(r.script, r.routine);
                }
                foreach (var o in doomed.SelectMany(d => d.Tree()).ToList())
                {
                    o.activeSelf = false;
                    o.transform.SetParentLocal(null);
                    objects.Remove(o);
                }
                doomed.Clear();
            }
        }

        internal static T Attach<T>(GameObject o, T component) where T : Component
        {
            component.gameObject = o;
            o.components.Add(component);
            return component;
        }

        internal static void Wake(GameObject o)
        {
            foreach (var component in o.components.ToList()) Wake(component);
        }

        static void Wake(Component component)
        {
            if (component is not MonoBehaviour script) return;
            if (!script.awoken)
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            Send(script, "OnEnable");
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Send(MonoBehaviour script, string message, params object[] args)
        {
            if (script.gameObject.activeInHierarchy) script.GetType().GetMethod(message, Members)?.Invoke(script, args);
        }

        internal static void Resume(MonoBehaviour script, IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((script, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var d = a.transform.position - b.transform.position;
            return d.x * d.x + d.y * d.y <= (a.radius + b.radius) * (a.radius + b.radius);
        }

        // Pairs that begin to overlap are told once, on both sides.
        static void Physics()
        {
            // Any two enabled circles report contact here without the Rigidbody2D that Unity
            // requires on one of them. Only entering is reported: no Stay or Exit messages are
            // sent.
            var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if (Overlap(a, b) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Touch(a, b);
                        Touch(b, a);
                    }
                }
            touching = now;
        }

        /// <summary>
        /// The Collision2D passed here carries no contact points or other object, unlike Unity's.
        /// </summary>
        static void Touch(Collider2D self, Collider2D other)
        {
            foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (self.isTrigger || other.isTrigger) Send(script, "OnTriggerEnter2D", other);
                else Send(script, "OnCollisionEnter2D", new Collision2D());
        }

        /// <summary>
        /// Copies the object and its children with their components' public and [SerializeField] fields;
        /// references into the copied hierarchy point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            var copy = Copy(original, map);
            foreach (var component in map.Keys.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var f in type.GetFields(Members | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            f.SetValue(map[component], Map(f.GetValue(component), map));
            if (parent != null) copy.transform.SetParentLocal(parent);
            else copy.transform.SetPositionAndRotation(position, rotation);
            foreach (var o in copy.Tree().Where(o => o.activeInHierarchy).ToList()) Wake(o);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (var c in original.components.Where(c => c is not Transform))
                map[c] = Attach(copy, (Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in original.transform.children)
                Copy(child.gameObject, map).transform.SetParentLocal(copy.transform);
            return copy;
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++) copy[i] = (Object)Map(copy[i], map);
                return copy;
            }
            return value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Loads no objects: it renames the active scene and marks every current object for removal
        /// at the end of the next frame step. Unity instead replaces them with the new scene's
        /// objects.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.scene = sceneName;
            Host.doomed.AddRange(Host.objects);
        }

        /// <summary>
        /// Before any load the name is null here; in Unity an active scene always exists.
        /// </summary>
        public static Scene GetActiveScene() => new Scene { name = Host.scene };
    }
}

namespace UnityEngine.UI
{
    public class Button : Component { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
