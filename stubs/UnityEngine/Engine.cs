// Stand-in for the Unity engine (not Unity itself): objects, components, the frame loop, scenes,
// time, maths and the bridge to Android, with only the members that the game's scripts, the
// example and the tests call.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Copies the whole object that original belongs to, children included, and returns the copy
        // of original itself.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var copy = source.Clone(parent);
            copy.name += "(Clone)";
            // Only the root is moved, so copied children keep the originals' world places, whereas
            // in Unity they move with the root. No Awake or OnEnable is sent here either, unlike
            // Unity; copies first hear Start in the next frame.
            copy.transform.position = position;
            return original is Component c ? (T)(Object)copy.components[source.components.IndexOf(c)] : (T)(Object)copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Destroying a component does nothing here, while Unity removes it. No OnDestroy is
            // sent either, unlike Unity.
            if (obj is GameObject g)
                Engine.doomed.Add((g, Time.time + t));
        }

        public static T[] FindObjectsOfType<T>() => Engine.Active<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        // The first type may be RectTransform; else the object gets a plain Transform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            if (!typeof(Transform).IsAssignableFrom(components.FirstOrDefault()))
                components = components.Prepend(typeof(Transform)).ToArray();
            foreach (var type in components)
            {
                var component = (Component)Activator.CreateInstance(type);
                component.gameObject = this;
                this.components.Add(component);
            }
            transform.parent = null;
        }

        internal GameObject Clone(Transform parent)
        {
            // MemberwiseClone copies field values, so a copied script's references to objects
            // inside the original tree still point at the originals. Unity's Instantiate redirects
            // such references to the copies.
            var copy = (GameObject)MemberwiseClone();
            copy.components = components.Select(c => c.Clone(copy)).ToList();
            copy.transform.children = new List<Transform>();
            copy.transform.m_Parent = null;
            copy.transform.parent = parent;
            foreach (var child in transform.children)
                child.gameObject.Clone(copy.transform);
            return copy;
        }

        internal IEnumerable<GameObject> tree => transform.children.SelectMany(c => c.gameObject.tree).Prepend(this);
        internal bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            // Only OnEnable is sent. Deactivating sends no OnDisable, unlike Unity.
            if (activeInHierarchy)
                foreach (var b in Engine.Walk(new[] { transform }).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                    b.Send("OnEnable");
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which skips them.
        /// </summary>
        public T GetComponentInChildren<T>() => tree.SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

        public void SendMessage(string methodName, object value)
        {
            // A missing receiver is silently ignored here, where Unity logs an error by default.
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                b.Send(methodName, value);
        }

        // Active objects of the scene only.
        public static GameObject Find(string name) => Engine.Walk(Engine.roots).FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal Component Clone(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    // Positions are world positions; scale is uniform and multiplies down the hierarchy.
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform m_Parent;
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal float scale => localScale.x * (parent == null ? 1 : parent.scale);

        public Transform parent
        {
            get => m_Parent;
            set
            {
                siblings.Remove(this);
                m_Parent = value;
                siblings.Add(this);
            }
        }

        // The list that holds this transform: its parent's children, or the scene's roots.
        internal List<Transform> siblings => m_Parent == null ? Engine.roots : m_Parent.children;

        /// <summary>
        /// Only a direct child's name is matched, whereas Unity also accepts a slash-separated
        /// path.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta;
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        List<(string method, float due, float rate)> invokes;

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            (invokes ??= new List<(string, float, float)>()).Add((methodName, Time.time + time, repeatRate));

        internal void RunInvokes()
        {
            for (int i = 0; i < invokes?.Count; i++)
                if (invokes[i].due <= Time.time)
                {
                    invokes[i] = (invokes[i].method, invokes[i].due + invokes[i].rate, invokes[i].rate);
                    Send(invokes[i].method);
                }
        }

        // Calls a script's message method by name, private ones too, as Unity does.
        internal void Send(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    // The player's frame loop, run by the host for a span of game time in fixed frames.
    public static class Engine
    {
        internal static List<Transform> roots = new List<Transform>();
        internal static List<(GameObject, float)> doomed = new List<(GameObject, float)>();

        internal static IEnumerable<GameObject> Walk(IEnumerable<Transform> ts) =>
            ts.Where(t => t.gameObject.activeSelf).SelectMany(t => Walk(t.children).Prepend(t.gameObject));

        internal static List<T> Active<T>() => Walk(roots).SelectMany(g => g.components.OfType<T>()).ToList();

        internal static void Clear()
        {
            roots.Clear();
            doomed.Clear();
            Physics2D.touching.Clear();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--)
            {
                Time.time += Time.deltaTime;
                var behaviours = Active<MonoBehaviour>();
                foreach (var b in behaviours.Where(b => !b.started).ToList())
                {
                    b.started = true;
                    b.Send("Start");
                }
                foreach (var b in behaviours)
                {
                    b.Send("Update");
                    b.RunInvokes();
                }
                Physics2D.Contacts();
                foreach (var d in doomed.Where(d => d.Item2 <= Time.time).ToList())
                {
                    doomed.Remove(d);
                    d.Item1.transform.siblings.Remove(d.Item1.transform);
                }
                foreach (var g in Active<UI.Graphic>().Where(g => g.dirty))
                    g.Rebuild();
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed here, whereas Unity's deltaTime varies from frame to frame.
        /// </summary>
        public static float deltaTime { get; } = 0.02f;
    }

    public static class Application
    {
        public static bool hasQuit;
        /// <summary>
        /// Only sets a flag, whereas Unity's Quit ends the application.
        /// </summary>
        public static void Quit() => hasQuit = true;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;
        public static float Cos(float f) => MathF.Cos(f);
        public static float Sin(float f) => MathF.Sin(f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 left => new Vector2(-1, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static float Distance(Vector3 a, Vector3 b) =>
            MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color blue => new Color(0, 0, 1);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
        public static bool operator ==(Color x, Color y) => (x.r, x.g, x.b, x.a) == (y.r, y.g, y.b, y.a);
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object other) => other is Color c && c == this;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Takes the size from a PNG's header (IHDR: width and height, big-endian, at bytes 16 and 20).
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is accepted, whereas Unity's LoadImage also takes JPG.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return false;
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// The rect and pivot are ignored here, whereas Unity uses them to cut and place the
        /// sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Canvas : Component { }

    // Calls go to the C# class of the Java class's full name, by reflection.
    public class AndroidJavaObject
    {
        internal object target;

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args) =>
            (T)target.GetType().GetMethod(methodName).Invoke(target, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly Type type;

        public AndroidJavaClass(string className) =>
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);

        public T GetStatic<T>(string fieldName)
        {
            var value = type.GetField(fieldName).GetValue(null);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject { target = value } : (T)value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Scenes are not files here: each is built by the builder registered under its name.
    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            // The scene is replaced at once, during the call, and the old objects get no
            // OnDestroy. Unity's LoadScene finishes in the next frame.
            Engine.Clear();
            builders[sceneName]();
        }
    }
}
