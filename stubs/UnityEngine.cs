// Stand-in for the game engine (UnityEngine): a plain, console-only replacement with just the types and
// members that src/, the start (example/) and the tests call. It renders nothing; Engine runs frames
// with a fixed frame time, and the start registers how each level is built.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Step adds exactly 0.02 seconds; in Unity the frame time varies from frame to
        /// frame.
        /// </summary>
        public const float frameTime = 0.02f;
        public static float time;
        public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<string> captures = new List<string>();
        internal static string pendingLevel;
        static GameObject mouseTarget;

        public static void Step()
        {
            time += frameTime;
            Input.NewFrame();
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                mouseTarget = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) ? hit.transform.gameObject : null;
                Send(mouseTarget, "OnMouseDown");
            }
            if (Input.GetMouseButton(0))
            {
                Send(mouseTarget, "OnMouseDrag");
            }
            if (Input.GetMouseButtonUp(0))
            {
                Send(mouseTarget, "OnMouseUp");
                mouseTarget = null;
            }
            MonoBehaviour[] behaviours = objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b.isRunning)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && b.isRunning)
                {
                    Call(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner.isRunning)
                {
                    coroutines.Remove(c);
                }
                else if (time >= c.wakeAt - 0.0001f)
                {
                    c.Resume();
                }
            }
            foreach (string path in captures)
            {
                File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
                Debug.Log("picture saved: " + path);
            }
            captures.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.keptOnLoad && go.transform.parent == null)
                    {
                        Object.Destroy(go);
                    }
                }
                levels[level]();
                Debug.Log("level " + level + " loaded");
            }
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 0.0001f; t += frameTime)
            {
                Step();
            }
        }

        /// <summary>
        /// Destroys every object, kept ones too, and resets time, input and coroutines.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Object.Destroy(go);
            }
            coroutines.Clear();
            captures.Clear();
            pendingLevel = null;
            mouseTarget = null;
            time = 0f;
            Input.SetMouse(Vector3.zero, false);
            Input.NewFrame();
        }

        public static IEnumerable<GameObject> All()
        {
            return objects.ToArray();
        }

        static void Send(GameObject target, string message)
        {
            if (target != null)
            {
                foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray())
                {
                    Call(b, message);
                }
            }
        }

        public static MethodInfo Find(Type type, string name, int arguments)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == arguments);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        internal static bool Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), name, args.Length);
            if (m == null || b.destroyed)
            {
                return false;
            }
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator)
                {
                    b.StartCoroutine((IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                // As the engine does, a script's exception is logged and the frame goes on.
                Debug.Log(e.InnerException);
            }
            return true;
        }
    }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Destruction happens at once here, children first, with every component marked destroyed;
        /// Unity's Object.Destroy waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                go.transform.parent = null;
                Engine.objects.Remove(go);
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            else if (obj is Component)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Unlike Unity, this copies only the object's own components, shallowly, leaves out
        /// children, ignores the rotation argument and calls no Awake; Start still runs on the next
        /// Step.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.position = position;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component clone = c.Clone();
                    clone.gameObject = copy;
                    if (clone is MonoBehaviour)
                    {
                        ((MonoBehaviour)clone).started = false;
                    }
                    copy.components.Add(clone);
                }
            }
            return copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keptOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        bool activeSelf = true;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity also sends OnEnable or OnDisable.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.type) == null)
                {
                    AddComponent(require.type);
                }
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
            {
                // Awake runs at once even on an inactive object; Unity waits until the object is
                // first active.
                Engine.Call((MonoBehaviour)c, "Awake");
            }
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return (T)(object)GetComponent(typeof(T));
        }

        Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            // Only plain names match here; Unity's Find also takes paths with slashes.
            return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                received |= value == null ? Engine.Call(b, methodName) : Engine.Call(b, methodName, value);
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal bool isRunning
        {
            get { return enabled && !destroyed && gameObject.activeInHierarchy; }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Resume();
            return c;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal float wakeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Resume()
        {
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            // Only WaitForSeconds is told apart; any other yielded value, a nested coroutine
            // included, waits one frame, whereas Unity waits for a yielded coroutine to finish.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            wakeAt = Engine.time + (wait == null ? Engine.frameTime : Math.Max(wait.seconds, Engine.frameTime));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = world;
            }
        }

        public Vector3 position
        {
            // World position is the parent's position plus the local one; parent rotation and
            // scale are ignored, unlike Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Rotate(Vector3 angles)
        {
            // Angles are added as they are, with no wrap into 0 to 360 as Unity's eulerAngles has.
            eulerAngles = eulerAngles + angles;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;

        public Bounds(Vector3 center, Vector3 size)
        {
            Vector3 half = Vector3.Scale(size, new Vector3(0.5f, 0.5f, 0.5f));
            min = center - half;
            max = center + half;
        }

        public Vector3 center
        {
            get { return Vector3.Lerp(min, max, 0.5f); }
        }

        public bool Intersects(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y
                && min.z <= other.max.z && max.z >= other.min.z;
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        public Bounds bounds
        {
            get
            {
                // Only the object's own local scale counts and rotation is ignored; Unity's bounds
                // use the full world transform.
                Vector3 scale = transform.localScale;
                Vector3 extent = Vector3.Scale(size, scale);
                return new Bounds(transform.position + Vector3.Scale(center, scale),
                    new Vector3(Math.Abs(extent.x), Math.Abs(extent.y), Math.Abs(extent.z)));
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Debug.Log("particles: " + name);
        }
    }

    public class AudioSource : Behaviour
    {
        float playingUntil = -1f;

        public bool isPlaying
        {
            get { return Engine.time < playingUntil; }
        }

        public void Play()
        {
            // Any sound counts as playing for one second, whatever its clip.
            playingUntil = Engine.time + 1f;
            Debug.Log("sound: " + name);
        }

        public void Stop()
        {
            playingUntil = -1f;
        }
    }

    /// <summary>
    /// An orthographic camera looking along +z over a screen of pixelWidth by pixelHeight.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 800;
        public int pixelHeight = 480;

        /// <summary>
        /// The first active object with a Camera is main; Unity takes the camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Engine.objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        float unitsPerPixel
        {
            get { return 2f * orthographicSize / pixelHeight; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (p.x - pixelWidth / 2f) * unitsPerPixel, eye.y + (p.y - pixelHeight / 2f) * unitsPerPixel, eye.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 eye = transform.position;
            return new Vector3((p.x - eye.x) / unitsPerPixel + pixelWidth / 2f, (p.y - eye.y) / unitsPerPixel + pixelHeight / 2f, p.z - eye.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)));
        }
    }

    public struct Ray
    {
        public Vector3 origin;

        public Ray(Vector3 origin)
        {
            this.origin = origin;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// Casts the ray along +z and hits the nearest box collider of an active object.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy))
            {
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    Bounds b = box.bounds;
                    // The ray goes only along +z, unlike Unity's rays with a direction. A box is
                    // hit when the origin lies within its x and y range and the box reaches at or
                    // past the origin's z, and the lowest min z wins.
                    if (ray.origin.x >= b.min.x && ray.origin.x <= b.max.x && ray.origin.y >= b.min.y && ray.origin.y <= b.max.y
                        && b.max.z >= ray.origin.z && b.min.z < nearest)
                    {
                        nearest = b.min.z;
                        hit.transform = go.transform;
                    }
                }
            }
            return hit.transform != null;
        }
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        static bool held, wasHeld, heldThisFrame;

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>
        /// Sets where the pointer is and whether the left button is held, for the next frame.
        /// </summary>
        public static void SetMouse(Vector3 position, bool buttonHeld)
        {
            mousePosition = position;
            held = buttonHeld;
        }

        internal static void NewFrame()
        {
            wasHeld = heldThisFrame;
            heldThisFrame = held;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && heldThisFrame;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && heldThisFrame && !wasHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !heldThisFrame && wasHeld;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Handheld
    {
        public static void StartActivityIndicator()
        {
            Debug.Log("activity indicator started");
        }

        public static void StopActivityIndicator()
        {
            Debug.Log("activity indicator stopped");
        }
    }

    public static class Application
    {
        /// <summary>
        /// The folder named by PERSISTENT_DATA_PATH, else cupcake under the user's local data folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "cupcake");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(index.ToString());
        }

        public static void LoadLevel(string name)
        {
            // An unregistered name is looked up at the end of the next Step and throws
            // KeyNotFoundException there; Unity logs an error instead.
            Engine.pendingLevel = name;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("open url: " + url);
        }

        /// <summary>
        /// Writes a blank picture to path at the end of the frame; nothing is rendered.
        /// </summary>
        public static void CaptureScreenshot(string path)
        {
            Engine.captures.Add(path);
        }
    }

    /// <summary>
    /// Keeps ints in memory and, on Save, in a file under persistentDataPath, read back when first used.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string file
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
        }

        static Dictionary<string, int> Values()
        {
            if (values == null || loadedFrom != file)
            {
                loadedFrom = file;
                values = File.Exists(file)
                    ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
        }

        public static void DeleteAll()
        {
            Values().Clear();
        }

        public static void Save()
        {
            File.WriteAllLines(file, Values().Select(p => p.Key + "=" + p.Value));
        }
    }
}
