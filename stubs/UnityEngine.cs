// Stand-in for the Unity engine (UnityEngine): a plain, headless version of the members that the
// game's scripts, the start and the tests call. It draws nothing and plays no sound. Engine is the
// frame loop that the start drives; it sends the lifecycle messages by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public void Normalize() { float m = magnitude; if (m > 1e-5f) { x /= m; y /= m; } }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public void Normalize() { this = normalized; }
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float Angle(Vector3 a, Vector3 b) => MathF.Acos(Math.Clamp(Dot(a.normalized, b.normalized), -1f, 1f)) * Mathf.Rad2Deg;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
        Quaternion(N.Quaternion q) { this.q = q; }
        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 c = Vector3.Cross(from, to);
            return new Quaternion(N.Quaternion.Normalize(new N.Quaternion(c.x, c.y, c.z, from.magnitude * to.magnitude + Vector3.Dot(from, to))));
        }
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            return Euler(-MathF.Asin(f.y) * Mathf.Rad2Deg, MathF.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
        }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0f, 1f)));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion a, Vector3 v)
        {
            N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
            return new Vector3(r.X, r.Y, r.Z);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180f / MathF.PI, Deg2Rad = MathF.PI / 180f;
        public static float Sqrt(float f) => MathF.Sqrt(f);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        /// <summary>0 to 1, both included.</summary>
        public static float value => rng.Next(0x1000001) / (float)0x1000000;
        public static float Range(float min, float max) => min + value * (max - min);
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public enum Space { World, Self }
    public enum TextureWrapMode { Repeat }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    public static class Input
    {
        static bool held, down, up;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// The button argument is ignored, so every button index reads the one fed pointer. Unity
        /// tracks each mouse button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        /// <summary>Fed by the start: the pointer and whether its button is held, read by the next frame.</summary>
        public static void Feed(Vector3 position, bool pressed)
        {
            mousePosition = position;
            down |= pressed && !held;
            up |= !pressed && held;
            held = pressed;
        }
        internal static void EndFrame() { down = up = false; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are kept, and only in memory for the process. Unity's PlayerPrefs also hold
        /// floats and strings and write them to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        public static AsyncOperation LoadLevelAsync(string name) => Engine.pendingAsync = new AsyncOperation { level = name };
        public static void OpenURL(string url) { Console.WriteLine("Opening " + url); }
        public static void Quit() { Engine.quit = true; }
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.resources.TryGetValue(path, out Object o) ? o : null;
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        internal string level;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal bool invoke, dead;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
    }

    public class Object
    {
        public string name;
        /// <summary>
        /// A destroyed object is only flagged. This stub has no overloaded ==, so a destroyed
        /// object still compares unequal to null; in Unity it compares equal to null.
        /// </summary>
        internal bool destroyed;
        /// <summary>
        /// The original is cast to GameObject, so passing a component throws InvalidCastException.
        /// Unity clones the component's object and returns the copy of that component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original, position, rotation);
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj != null) Engine.toDestroy.Add(obj); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Calls Reset as the editor does when a component is added, then Awake and OnEnable if active.</summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            Engine.Send(c, "Reset");
            if (c is MonoBehaviour m && activeInHierarchy) Engine.Enable(m);
            return c;
        }

        public void SetActive(bool value)
        {
            var was = Engine.Tree(this).Where(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            foreach (GameObject g in Engine.Tree(this).ToList())
            {
                if (g.activeInHierarchy && !was.Contains(g)) Engine.Enable(g);
                else if (!g.activeInHierarchy && was.Contains(g)) Engine.Disable(g);
            }
        }

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Positions are kept in world space, so a parent only groups its children.</summary>
        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.Self ? rotation * translation : translation; }
        public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started, on;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine, null, false);
        public Coroutine StartCoroutine(string methodName, object value = null) => Engine.Run(this, (IEnumerator)Engine.Send(this, methodName, value), methodName, false);
        public void StopCoroutine(string methodName) { Engine.Stop(this, methodName, false); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Run(this, Repeat(methodName, time, repeatRate), methodName, true); }
        public void CancelInvoke(string methodName) { Engine.Stop(this, methodName, true); }
        public static void print(object message) { Debug.Log(message); }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public float maxAngularVelocity = 7f;

        /// <summary>Taken as an impulse on a body of unit inertia, capped at maxAngularVelocity.</summary>
        public void AddRelativeTorque(Vector3 torque)
        {
            angularVelocity += transform.rotation * torque;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    /// <summary>An axis-aligned box: the transform's rotation is not applied.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public override Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, transform.localScale));
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>The nearest box collider in the mask's layers that the ray meets.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (Collider c in Engine.All<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds b = c.bounds;
                // With near starting at 0, a ray that starts inside a box hits it at distance 0.
                // Unity's raycast does not report colliders the ray starts inside.
                float near = 0, far = maxDistance;
                Vector3 normal = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    if (MathF.Abs(d[i]) < 1e-8f)
                    {
                        if (origin[i] < b.min[i] || origin[i] > b.max[i]) far = -1;
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
                    if (MathF.Min(t1, t2) > near)
                    {
                        near = MathF.Min(t1, t2);
                        normal = new Vector3(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0) * (d[i] > 0 ? -1 : 1);
                    }
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance)
                    hitInfo = new RaycastHit { point = origin + d * near, normal = normal, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called. In Unity a non-looping source stops playing
        /// when its clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Material
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; }
        /// <summary>
        /// Only the _Color name is honoured and other names are ignored. Unity sets whichever named
        /// color property it is given.
        /// </summary>
        public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
    }

    public class Renderer : Component
    {
        Material own;
        Renderer owner;
        /// <summary>Each renderer gets its own copy of the material, a clone's too.</summary>
        public Material material
        {
            get
            {
                if (owner != this) { own = own == null ? new Material() : new Material(own); owner = this; }
                return own;
            }
        }
        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public TextureWrapMode wrapMode;
        public Texture2D(int width, int height) { }
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        /// <summary>What was drawn this frame, for the screen print.</summary>
        public static readonly List<Rect> drawn = new List<Rect>();
        public static void DrawTexture(Rect position, Texture image) { drawn.Add(position); }
    }

    /// <summary>The frame loop, scenes and assets: the part of the engine that the start drives.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly HashSet<(Rigidbody, Collider)> inside = new HashSet<(Rigidbody, Collider)>();
        static bool loading;
        static int frameCount;
        internal static string pendingLevel;
        internal static AsyncOperation pendingAsync;
        public static bool quit;

        public static int Fps => Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;

        /// <summary>A scene: the code that builds its objects, as its scene file would hold them.</summary>
        public static void AddScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Takes an object out of the scene as an asset, and under a name for Resources.Load.</summary>
        public static GameObject Prefab(GameObject asset, string resourceName = null)
        {
            objects.Remove(asset);
            asset.asset = true;
            if (resourceName != null) resources[resourceName] = asset;
            return asset;
        }

        /// <summary>The components of type T on active objects.</summary>
        public static List<T> All<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        public static void Frame()
        {
            frameCount++;
            // deltaTime is a fixed step of timeScale / Fps, for example 1/30 s at the default 30
            // fps. Time advances only when Frame runs. Unity measures the real time between
            // frames.
            float dt = Time.timeScale / Fps;
            Time.deltaTime = dt;
            Time.now += dt;
            foreach (MonoBehaviour m in All<MonoBehaviour>().Where(m => !m.started)) { m.started = true; Call(m, "Start"); }
            // FixedUpdate runs exactly once per frame, followed by one physics step of the frame's
            // length. Unity runs it on its own fixed timestep, zero or more times per frame.
            foreach (MonoBehaviour m in All<MonoBehaviour>()) Call(m, "FixedUpdate");
            StepPhysics(dt);
            foreach (MonoBehaviour m in All<MonoBehaviour>()) Call(m, "Update");
            foreach (Func<bool> tick in tickers.ToList()) if (!tick()) tickers.Remove(tick);
            // A WaitForEndOfFrame falls to the last branch and resumes in a later frame, after
            // Update. Unity resumes it at the end of the same frame.
            foreach (Coroutine c in routines.ToList())
                if (!c.dead && c.frame < frameCount && (c.wait is WaitForSeconds ? Time.now >= c.until - 1e-6 : !(c.wait is AsyncOperation op) || op.isDone)) Step(c);
            routines.RemoveAll(c => c.dead);
            GUI.drawn.Clear();
            foreach (MonoBehaviour m in All<MonoBehaviour>()) Call(m, "OnGUI");
            Input.EndFrame();
            foreach (GameObject g in toDestroy.OfType<GameObject>().ToList()) Kill(g);
            toDestroy.Clear();
            if (pendingAsync != null && (pendingAsync.progress = MathF.Min(1f, pendingAsync.progress + 0.05f)) >= 1f)
            {
                pendingLevel = pendingAsync.level;
                pendingAsync.isDone = true;
                pendingAsync = null;
            }
            if (pendingLevel != null) Load();
        }

        /// <summary>Destroys the scene's objects, builds the next, then wakes its active objects.</summary>
        static void Load()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
            routines.Clear();
            tickers.Clear();
            Application.loadedLevelName = pendingLevel;
            pendingLevel = null;
            loading = true;
            scenes[Application.loadedLevelName]();
            loading = false;
            foreach (GameObject g in objects.ToList()) if (g.activeInHierarchy) Enable(g);
        }

        static void StepPhysics(float dt)
        {
            var bodies = All<Rigidbody>();
            // Bodies move only under gravity and their own velocity, and nothing stops them at
            // solid colliders. Unlike in Unity, a falling body passes through the terrain.
            foreach (Rigidbody rb in bodies.Where(rb => !rb.isKinematic))
            {
                rb.velocity += Physics.gravity * dt;
                rb.transform.position += rb.velocity * dt;
                rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * (dt * Mathf.Rad2Deg)) * rb.transform.rotation;
            }
            foreach (Rigidbody rb in bodies)
            {
                Collider own = rb.GetComponent<Collider>();
                if (own == null) continue;
                foreach (Collider trigger in All<Collider>().Where(c => c.isTrigger && c.gameObject != rb.gameObject))
                {
                    // A trigger fires when the body's position point enters the trigger's bounds,
                    // not when the collider shapes first overlap as in Unity. Leaving only clears
                    // the pair, so no OnTriggerExit is sent, but re-entry fires again.
                    if (!trigger.bounds.Contains(rb.transform.position)) inside.Remove((rb, trigger));
                    else if (inside.Add((rb, trigger)))
                    {
                        foreach (MonoBehaviour m in trigger.gameObject.components.OfType<MonoBehaviour>()) Call(m, "OnTriggerEnter", own);
                        foreach (MonoBehaviour m in rb.gameObject.components.OfType<MonoBehaviour>()) Call(m, "OnTriggerEnter", trigger);
                    }
                }
            }
        }

        internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
        {
            var g = new GameObject(source.name + "(Clone)") { layer = source.layer, activeSelf = source.activeSelf };
            g.transform.position = position;
            g.transform.rotation = rotation;
            g.transform.localScale = source.transform.localScale;
            // Skip(1) passes over the transform. The remaining components are copied one by one,
            // and child objects are not cloned, whereas Unity's Instantiate copies the whole
            // hierarchy.
            foreach (Component c in source.components.Skip(1))
            {
                Component copy = c.Copy();
                copy.gameObject = g;
                if (copy is MonoBehaviour m) m.awoken = m.started = m.on = false;
                g.components.Add(copy);
            }
            if (g.activeInHierarchy) Enable(g);
            return g;
        }

        internal static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(t => Tree(t.gameObject)));

        internal static void Enable(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) Enable(m);
        }

        /// <summary>Awake the first time, then OnEnable; held back while a scene is being built.</summary>
        internal static void Enable(MonoBehaviour m)
        {
            if (loading || m.gameObject.asset || m.on || m.destroyed) return;
            if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
            m.on = true;
            Send(m, "OnEnable");
        }

        internal static void Disable(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(m => m.on))
            {
                m.on = false;
                Send(m, "OnDisable");
                Stop(m, null, null);
            }
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (GameObject x in Tree(g).ToList())
            {
                Disable(x);
                foreach (MonoBehaviour m in x.components.OfType<MonoBehaviour>().Where(m => m.awoken)) Send(m, "OnDestroy");
                foreach (Component c in x.components) c.destroyed = true;
                x.destroyed = true;
                objects.Remove(x);
            }
            g.transform.parent = null;
        }

        static void Call(MonoBehaviour m, string method, params object[] args)
        {
            if (m.on) Send(m, method, args);
        }

        /// <summary>Calls a component's method by name, as Unity sends its messages; null where it has none.</summary>
        internal static object Send(Component c, string method, params object[] args)
        {
            MethodInfo mi = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (mi == null) return null;
            return mi.Invoke(c, BindingFlags.DoNotWrapExceptions, null, mi.GetParameters().Length == 0 ? null : args, null);
        }

        /// <summary>Runs a coroutine at once to its first yield.</summary>
        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name, bool invoke)
        {
            var c = new Coroutine { owner = owner, name = name, invoke = invoke };
            c.stack.Push(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Stops the owner's coroutines (invoke: its repeated calls) of that name, or all of them for a null name.</summary>
        internal static void Stop(MonoBehaviour owner, string name, bool? invoke)
        {
            foreach (Coroutine c in routines.Where(c => c.owner == owner && (name == null || c.name == name && c.invoke == invoke))) c.dead = true;
        }

        static void Step(Coroutine c)
        {
            while (!c.dead && c.stack.Count > 0)
            {
                IEnumerator e = c.stack.Peek();
                if (!e.MoveNext()) { c.stack.Pop(); continue; }
                if (e.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = e.Current;
                c.frame = frameCount;
                if (c.wait is WaitForSeconds w) c.until = Time.now + w.seconds;
                return;
            }
            c.dead = true;
        }
    }
}
