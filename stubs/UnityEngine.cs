// Stand-in for the Unity engine (UnityEngine and the sub-namespaces the scripts name). It is not
// Unity's code: only the members that the scripts in src/ call, written from those callers, plus
// EngineLoop, the small part of the engine that runs scripts frame by frame for a host program.
// Nothing is rendered, played or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>
        /// Destruction happens at once, children and components included, and sends no OnDisable or
        /// OnDestroy, whereas Unity destroys at the end of the current frame and sends both.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            else if (obj != null) obj.destroyed = true;
        }

        /// <summary>
        /// A child object makes its whole root persistent here, whereas Unity only warns that
        /// DontDestroyOnLoad works on root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var t = target is GameObject go ? go.transform : (target as Component)?.transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.persistent = true;
        }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;

        /// <summary>Passing typeof(RectTransform) makes a UI object, whose transform is a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            EngineLoop.objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
                AddComponent(type);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Switching an object off sends no OnDisable here, unlike Unity, which sends it to the
        /// object's enabled behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) EngineLoop.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(need.m_Type0.IsInstanceOfType)) AddComponent(need.m_Type0);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) EngineLoop.Wake(behaviour);
            return component;
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            EngineLoop.objects.Remove(this);
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value); }

        /// <summary>
        /// The local position and rotation are kept, so the world pose follows the new parent;
        /// Unity's SetParent and parent setter keep the world pose by default.
        /// </summary>
        public void SetParent(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children with exactly this name are matched; Unity's Find also follows paths
        /// such as "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>
        /// There is no scale here, so a parent's scale never enters the world position as it does
        /// in Unity.
        /// </summary>
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.rotation * localPosition + _parent.position;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        /// <summary>Turns about the object's own axes.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.World) rotation = Quaternion.Euler(eulers) * rotation;
            else Rotate(eulers.x, eulers.y, eulers.z);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect { get; set; }
        public Vector2 pivot { get; set; }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awake, started;

        public bool enabled
        {
            get => _enabled;
            // Switching off sends no OnDisable here, unlike Unity.
            set
            {
                bool wasOff = !_enabled;
                _enabled = value;
                if (value && wasOff && awake && gameObject.activeInHierarchy) EngineLoop.Send(this, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield now; the rest is stepped once a frame by EngineLoop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            EngineLoop.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float resumeAt;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    /// <summary>
    /// The host's side of the engine: it builds scenes with the builders registered by name and runs
    /// the scripts' messages and coroutines one frame at a time, with a fixed step of 1/60 s.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        internal static string pendingScene;
        static int frameCount;
        /// <summary>True when the last frame ended by loading a scene, whose Start is still to come.</summary>
        public static bool sceneLoaded { get; private set; }
        internal static float time;

        /// <summary>Every object not yet destroyed, active or not, in the order made.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Destroys every object, those kept across loads too, and forgets pending work.</summary>
        public static void Clear()
        {
            foreach (var go in objects.ToArray()) go.DestroyTree();
            coroutines.Clear();
            pendingScene = null;
            Input.EndFrame();
        }

        public static void Frame()
        {
            frameCount++;
            time += Time.deltaTime;
            foreach (var go in objects.ToArray()) Wake(go);
            foreach (var b in Live()) if (!b.started) { b.started = true; Send(b, "Start"); }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times a frame, by elapsed time.
            foreach (var message in new[] { "FixedUpdate", "Update", "LateUpdate" })
                foreach (var b in Live()) if (b.started) Send(b, message);
            // Coroutines resume after LateUpdate here; Unity resumes those waiting on null or
            // WaitForSeconds after Update and before LateUpdate.
            foreach (var c in coroutines.ToArray())
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.frame != frameCount && time >= c.resumeAt) Step(c);
            Input.EndFrame();
            sceneLoaded = pendingScene != null;
            if (sceneLoaded) Load();
        }

        /// <summary>What the player does on exit: OnApplicationQuit to every behaviour.</summary>
        public static void Quit()
        {
            foreach (var b in objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>())) Send(b, "OnApplicationQuit");
        }

        static void Load()
        {
            var name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.persistent).ToArray()) go.DestroyTree();
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var go in objects.ToArray()) Wake(go);
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.ToArray())
                .OfType<MonoBehaviour>().Where(b => b && b.enabled && b.awake);

        internal static void Wake(GameObject go)
        {
            if (building || !go || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) Wake(b);
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (building || b.awake || !b || !b.gameObject.activeInHierarchy) return;
            b.awake = true;
            Send(b, "Awake");
            if (b && b.enabled) Send(b, "OnEnable");
        }

        /// <summary>Calls a message found by name, private too; an exception is logged, as Unity does.</summary>
        internal static void Send(Behaviour b, string message)
        {
            if (!b) return;
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            try { method?.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Step(Coroutine c)
        {
            coroutines.Remove(c);
            if (!c.routine.MoveNext()) return;
            c.frame = frameCount;
            c.resumeAt = time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            coroutines.Add(c);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s whatever time passes, where Unity gives the time the last frame took.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    /// <summary>The host sets the input for the coming frame; all but the mouse position last that frame only.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touches = new List<Touch>();
        static bool leftButton;

        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Only the left button (0) is ever reported down; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && leftButton;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void HoldMouseButton() => leftButton = true;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void AddTouch(Touch touch) => touches.Add(touch);

        internal static void EndFrame()
        {
            keysDown.Clear();
            axes.Clear();
            touches.Clear();
            leftButton = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen starts at 1280 by 720 and currentResolution stays 1920 by 1080, where Unity
        /// reports the real window and monitor.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>The monitor's size.</summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

        /// <summary>
        /// The fullscreen argument is ignored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Kept as name=value lines in a file under the user's application-data folder.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps prefs in the registry on Windows and in platform files elsewhere, not in
        /// this text file.
        /// </summary>
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Player4DS", "prefs.txt");

        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => Read().TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// The file is written on every call, whereas Unity writes prefs on PlayerPrefs.Save or on
        /// quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        /// <summary>
        /// The entry assembly's version in three parts, or "" without one, stands in for the
        /// version set in Unity's player settings.
        /// </summary>
        public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "";
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static Color ambientLight { get; set; }
    }

    public static class DynamicGI
    {
        /// <summary>Does nothing: there is no renderer to update.</summary>
        public static void UpdateEnvironment() { }
    }

    public class Shader : Object
    {
        public readonly string[] properties;
        public Shader(string name, params string[] properties) { this.name = name; this.properties = properties; }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        /// <summary>The values set on this material, by property name.</summary>
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) : this(source.shader)
        {
            name = source.name;
            foreach (var v in source.values) values[v.Key] = v.Value;
        }

        public bool HasProperty(string name) => shader != null && shader.properties.Contains(name);
        public void SetColor(string name, Color value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public Color GetColor(string name) => values.TryGetValue(name, out var v) ? (Color)v : default;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0;
    }

    public class Renderer : Component
    {
        Material instance;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        /// <summary>The first read makes this renderer's own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (instance == null || sharedMaterial != instance) instance = sharedMaterial = new Material(sharedMaterial);
                return instance;
            }
            set => instance = sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
    }

    public class Animator : Behaviour
    {
        public Playables.PlayableGraph playableGraph { get; } = new Playables.PlayableGraph();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    /// <summary>
    /// Reads the file at a file:// address at once, so that runs repeat. An address without a
    /// scheme, such as a plain path, is no URL: it loads nothing, and gives no clip.
    /// </summary>
    public class WWW : IDisposable
    {
        readonly string path;
        public readonly byte[] bytes;

        public WWW(string url)
        {
            if (!url.StartsWith("file://")) return;
            path = url.Substring(7);
            bytes = File.ReadAllBytes(path);
        }

        public bool isDone => true;
        public AudioClip GetAudioClip() => bytes == null ? null : new AudioClip { name = Path.GetFileName(path) };
        public void Dispose() { }
    }

    namespace Playables
    {
        public class PlayableGraph
        {
            bool playing = true;
            public void Play() => playing = true;
            public void Stop() => playing = false;
            public bool IsPlaying() => playing;
        }
    }

    namespace SceneManagement
    {
        /// <summary>
        /// A scene name with no registered builder throws KeyNotFoundException in the next
        /// EngineLoop.Frame, where Unity logs an error and loads nothing.
        /// </summary>
        public static class SceneManager
        {
            /// <summary>Takes effect after the current frame, with the builder registered under that name.</summary>
            public static void LoadScene(string sceneName) => EngineLoop.pendingScene = sceneName;
        }
    }

    namespace Events
    {
        public delegate void UnityAction();
        public delegate void UnityAction<T0>(T0 arg0);

        public class UnityEvent
        {
            readonly List<UnityAction> calls = new List<UnityAction>();
            public void AddListener(UnityAction call) => calls.Add(call);
            public void Invoke() { foreach (var c in calls.ToArray()) c(); }
        }

        public class UnityEvent<T0>
        {
            readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
            public void AddListener(UnityAction<T0> call) => calls.Add(call);
            public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
        }
    }

    namespace EventSystems
    {
        /// <summary>The scripts name this namespace and use none of its types.</summary>
        internal static class Empty { }
    }
}
