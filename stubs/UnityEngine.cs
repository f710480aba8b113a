// Stand-in for Unity's engine (UnityEngine): not Unity. It holds only what the project's scripts and
// the example's scene 0 call: objects, components, messages, frames, scene loading and resources.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The player's part: scene builders, frames and what other threads hand to the next frame.
    /// </summary>
    public static class Player
    {
        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly Dictionary<int, Action> sScenes = new Dictionary<int, Action>();
        static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
        static readonly ConcurrentQueue<Action> sArrived = new ConcurrentQueue<Action>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> sMessages = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static int sPendingLevel = -1;
        static bool sInFrame;

        public static void AddScene(int _level, Action _build) { sScenes[_level] = _build; }

        /// <summary>
        /// Runs _action on the main thread at the start of the next frame.
        /// </summary>
        internal static void Post(Action _action) { sArrived.Enqueue(_action); }

        internal static void LoadLevel(int _level)
        {
            sPendingLevel = _level;
            // Outside a frame, the level is built inside this call, and a call made during a frame
            // waits for that frame's end. Unity never loads within the call but in its frame loop.
            if (!sInFrame) Load();
        }

        static void Load()
        {
            int level = sPendingLevel;
            sPendingLevel = -1;
            // Every object goes, since nothing can be kept across loads here; Unity spares objects
            // marked with DontDestroyOnLoad.
            foreach (GameObject go in sObjects.ToArray()) go.Kill();
            sDestroys.Clear();
            NetworkView.sNextViewId = 0;
            sScenes[level]();
        }

        /// <summary>
        /// One frame: what has arrived, Start where due, Update of each enabled behaviour on an active
        /// object, the delayed destroys, then a level that was asked for.
        /// </summary>
        public static void Frame(float _deltaTime)
        {
            sInFrame = true;
            Time.deltaTime = _deltaTime;
            try
            {
                Action action;
                while (sArrived.TryDequeue(out action)) action();

                // Only Start and Update are driven here; Unity also runs FixedUpdate, LateUpdate,
                // OnEnable and the rest of its event cycle.
                List<MonoBehaviour> live = sObjects.Where(g => g.active)
                    .SelectMany(g => g.mComponents.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour b in live)
                {
                    if (b && b.enabled && b.gameObject.active && !b.mStarted)
                    {
                        b.mStarted = true;
                        Call(b, "Start", null);
                    }
                }
                foreach (MonoBehaviour b in live)
                {
                    if (b && b.enabled && b.gameObject.active) Call(b, "Update", null);
                }

                for (int i = sDestroys.Count - 1; i >= 0; i--)
                {
                    KeyValuePair<Object, float> d = new KeyValuePair<Object, float>(sDestroys[i].Key, sDestroys[i].Value - _deltaTime);
                    sDestroys[i] = d;
                    if (d.Value <= 0f)
                    {
                        sDestroys.RemoveAt(i);
                        d.Key.Kill();
                    }
                }
            }
            finally
            {
                sInFrame = false;
            }
            if (sPendingLevel >= 0) Load();
        }

        internal static void DestroyAfter(Object _obj, float _t)
        {
            sDestroys.Add(new KeyValuePair<Object, float>(_obj, _t));
        }

        /// <summary>
        /// Sends a message to every behaviour of every live object, as Unity does with its own.
        /// </summary>
        internal static void Broadcast(string _message, object _arg)
        {
            foreach (GameObject go in sObjects.ToArray()) go.SendMessage(_message, _arg);
        }

        internal static MethodInfo Find(Type _type, string _name, Func<MethodInfo, bool> _match)
        {
            for (Type t = _type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == _name && _match(x));
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>
        /// Calls the method _name of _b with _arg, or with none as the method takes it. An exception
        /// is logged and the frame goes on, as in Unity. The method found for a class is kept, since
        /// Start and Update are looked up every frame.
        /// </summary>
        internal static void Call(MonoBehaviour _b, string _name, object _arg)
        {
            Tuple<Type, string> key = Tuple.Create(_b.GetType(), _name);
            MethodInfo m;
            // A behaviour without the method is silently skipped; Unity's SendMessage by default
            // logs an error when no receiver takes it.
            if (!sMessages.TryGetValue(key, out m)) sMessages[key] = m = Find(_b.GetType(), _name, x => x.GetParameters().Length <= 1);
            if (m != null) Invoke(_b, m, m.GetParameters().Length == 0 ? null : new[] { _arg });
        }

        internal static void Invoke(MonoBehaviour _b, MethodInfo _m, object[] _args)
        {
            try
            {
                _m.Invoke(_b, _args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception in " + _m.Name + ": " + e.InnerException);
            }
        }
    }

    public class Object
    {
        internal bool mDestroyed;

        public string name { get; set; }

        internal virtual void Kill() { mDestroyed = true; }

        public static implicit operator bool(Object _o) { return !ReferenceEquals(_o, null) && !_o.mDestroyed; }

        public static bool operator ==(Object _a, Object _b)
        {
            if (!_a || !_b) return !_a && !_b;
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }

        public static void Destroy(Object _obj, float _t) { Player.DestroyAfter(_obj, _t); }

        public static Object[] FindObjectsOfType(Type _type)
        {
            return Player.sObjects.Where(g => g.active)
                .SelectMany(g => new Object[] { g }.Concat(g.mComponents))
                .Where(_type.IsInstanceOfType).ToArray();
        }

        public static Object FindObjectOfType(Type _type) { return FindObjectsOfType(_type).FirstOrDefault(); }

        /// <summary>
        /// Only a GameObject can be cloned here, since anything else fails the cast; Unity's
        /// Instantiate clones any Object.
        /// </summary>
        public static Object Instantiate(Object _original) { return ((GameObject)_original).Clone(_original.name + "(Clone)"); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();

        public GameObject(string _name)
        {
            name = _name;
            tag = "Untagged";
            active = true;
            transform = Attach(new Transform());
            Player.sObjects.Add(this);
        }

        public string tag { get; set; }
        public bool active { get; set; }
        public Transform transform { get; private set; }

        T Attach<T>(T _c) where T : Component
        {
            _c.gameObject = this;
            mComponents.Add(_c);
            // Awake runs here as soon as a behaviour is attached, even on an inactive object;
            // Unity waits until the object is active.
            if (_c is MonoBehaviour) Player.Call((MonoBehaviour)(object)_c, "Awake", null);
            return _c;
        }

        public T AddComponent<T>() where T : Component, new() { return Attach(new T()); }

        public T GetComponent<T>() where T : Component { return mComponents.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() where T : Component { return mComponents.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            // Inactive children are included here; Unity's default skips components on inactive
            // objects.
            return GetComponents<T>().Concat(transform.mChildren.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SetActiveRecursively(bool _state)
        {
            active = _state;
            foreach (Transform child in transform.mChildren) child.gameObject.SetActiveRecursively(_state);
        }

        /// <summary>
        /// Calls the method _name, of any access and on base classes too, on every behaviour.
        /// </summary>
        public void SendMessage(string _name, object _arg)
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                if (b) Player.Call(b, _name, _arg);
            }
        }

        internal override void Kill()
        {
            transform.parent = null;
            base.Kill();
            Player.sObjects.Remove(this);
            foreach (Component c in mComponents) c.mDestroyed = true;
            foreach (Transform child in transform.mChildren.ToArray()) child.gameObject.Kill();
        }

        internal GameObject Clone(string _name)
        {
            GameObject go = new GameObject(_name) { tag = tag, active = active };
            go.transform.position = transform.position;
            // Components are copied field by field, so lists and references still point at the
            // original's objects; Unity copies serialized lists and remaps references within the
            // clone. Only position is carried over, while Unity's clone keeps rotation too.
            foreach (Component c in mComponents.Where(c => !(c is Transform))) go.Attach(c.Copy());
            foreach (Transform child in transform.mChildren) child.gameObject.Clone(child.gameObject.name).transform.parent = go.transform;
            return go;
        }

        /// <summary>
        /// Inactive objects are found here too, unlike Unity, where Find and the tag lookups return
        /// only active ones.
        /// </summary>
        public static GameObject Find(string _name) { return Player.sObjects.FirstOrDefault(g => g.name == _name); }
        public static GameObject FindGameObjectWithTag(string _tag) { return Player.sObjects.FirstOrDefault(g => g.tag == _tag); }
        public static GameObject FindWithTag(string _tag) { return FindGameObjectWithTag(_tag); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public NetworkView networkView { get { return GetComponent<NetworkView>(); } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

        internal override void Kill()
        {
            base.Kill();
            gameObject.mComponents.Remove(this);
        }

        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> mChildren = new List<Transform>();
        Transform mParent;

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null) mParent.mChildren.Remove(this);
                mParent = value;
                if (value != null) value.mChildren.Add(this);
            }
        }

        /// <summary>
        /// Only a direct child's exact name matches; Unity's FindChild also walks a path such as
        /// A/B.
        /// </summary>
        public Transform FindChild(string _name) { return mChildren.FirstOrDefault(c => c.gameObject.name == _name); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mStarted;

        internal override Component Copy()
        {
            MonoBehaviour b = (MonoBehaviour)base.Copy();
            b.mStarted = false;
            return b;
        }
    }

    public class Collider : Component { }

    /// <summary>
    /// A camera of a fixed pixel size whose screen and world points coincide.
    /// </summary>
    public class Camera : Behaviour
    {
        public float pixelWidth = 1024f;
        public float pixelHeight = 768f;

        public Vector3 WorldToScreenPoint(Vector3 _position) { return _position; }
        public Vector3 ScreenToWorldPoint(Vector3 _position) { return _position; }
    }

    public class AudioClip : Object { }
    public class TextAsset : Object { }

    public enum LogType { Log }

    public static class Debug
    {
        /// <summary>
        /// Always true here; in Unity it reflects whether the build is a development build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object _message)
        {
            Console.WriteLine(_message);
            if (Application.sLogCallback != null) Application.sLogCallback(_message + "", string.Empty, LogType.Log);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback sLogCallback;

        public static void LoadLevel(int _level) { Player.LoadLevel(_level); }
        public static void RegisterLogCallback(LogCallback _callback) { sLogCallback = _callback; }
        public static void OpenURL(string _url) { Console.WriteLine("open " + _url); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random sRandom = new System.Random();

        public static int Range(int _min, int _max) { return sRandom.Next(_min, _max); }
    }

    public static class Mathf
    {
        public static int Min(int _a, int _b) { return Math.Min(_a, _b); }
        public static int Max(int _a, int _b) { return Math.Max(_a, _b); }
    }

    /// <summary>
    /// Looks for a file named _path, with any extension, in the Resources folder beside the program.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string _path, Type _type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(_path));
            string name = Path.GetFileName(_path);
            if (!Directory.Exists(dir) || Directory.GetFiles(dir, name + ".*").Length == 0) return null;
            // The file's content is never read: an empty instance of _type just gets the name,
            // whereas Unity loads the asset's data.
            Object o = (Object)Activator.CreateInstance(_type);
            o.name = name;
            return o;
        }
    }

    public struct Resolution
    {
        public int width;
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
        public static Resolution[] resolutions { get { return new[] { new Resolution { width = 1024 } }; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The computer's name here; Unity reports the device's model.
        /// </summary>
        public static string deviceModel { get { return Environment.MachineName; } }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

        public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t)
        {
            return new Vector3(_a.x + (_b.x - _a.x) * _t, _a.y + (_b.y - _a.y) * _t, _a.z + (_b.z - _a.z) * _t);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>
        /// Rotation of _euler degrees about z, then x, then y.
        /// </summary>
        public static Quaternion Euler(Vector3 _euler)
        {
            double k = Math.PI / 360.0;
            double cx = Math.Cos(_euler.x * k), sx = Math.Sin(_euler.x * k);
            double cy = Math.Cos(_euler.y * k), sy = Math.Sin(_euler.y * k);
            double cz = Math.Cos(_euler.z * k), sz = Math.Sin(_euler.z * k);
            return new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }

        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92f, 0.016f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        public static implicit operator Color(Color32 _c) { return new Color(_c.r / 255f, _c.g / 255f, _c.b / 255f, _c.a / 255f); }

        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte _r, byte _g, byte _b, byte _a) { r = _r; g = _g; b = _b; a = _a; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored; Unity adds the required component when the script is
        /// added.
        /// </summary>
        public RequireComponent(Type _type) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string _menu) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute { }
}
