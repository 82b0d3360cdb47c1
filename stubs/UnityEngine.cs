// A plain stand-in for the Unity engine, not Unity itself: only the members that the game's scripts call,
// and a small player loop (Engine, the host's side) that sends the scripts their messages as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// The type is ignored, and AddComponent adds nothing for it, unlike Unity, which adds the
    /// required component.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    /// <summary>
    /// == is not overloaded here, so a destroyed object is still non-null; in Unity it compares
    /// equal to null.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)", true) { layer = source.layer, active = source.active };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // MemberwiseClone copies every field and shares arrays and lists with the original,
            // whereas Unity gives a clone its own copies of serialized arrays and lists.
            foreach (Component c in source.components) copy.components.Add(c.CopyTo(copy));
            Engine.Add(copy);
            return original == source ? copy : copy.components[source.components.IndexOf((Component)original)];
        }

        /// <summary>
        /// Only a GameObject can be destroyed here; a Component throws on the cast, where Unity
        /// removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.doomed.Add(((GameObject)obj, Time.time + t));
        public static void DestroyImmediate(Object obj) => ((GameObject)obj).Die();
        /// <summary>
        /// Only a Component is accepted here; Unity also takes a GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((Component)target).gameObject.kept = true;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, live, kept, dead;
        public int layer;
        public Transform transform = new Transform();

        // A prefab is a template: it is not in the world and gets no messages.
        public GameObject(string name, bool prefab = false) { this.name = name; if (!prefab) Engine.Add(this); }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (live && active) c.Wake();
            return c;
        }

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity; only reactivation sends messages.
        /// </summary>
        public void SetActive(bool value)
        {
            bool waking = value && !active;
            active = value;
            if (waking && live) Wake();
        }

        internal void Wake()
        {
            live = !dead;
            if (active) foreach (Component c in components.ToList()) if (!dead) c.Wake();
        }

        internal void Die()
        {
            if (dead) return;
            dead = true;
            live = false;
            foreach (Component c in components) c.Die();
            Engine.objects.Remove(this);
            Engine.routines.RemoveAll(r => r.owner.gameObject == this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public Animation animation => GetComponent<Animation>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public Renderer renderer => GetComponent<Renderer>();
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// There is no hierarchy: only the object itself is searched, where Unity also searches its
        /// children.
        /// </summary>
        public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();
        internal virtual void Wake() { }
        internal virtual void Die() { }
        internal Component CopyTo(GameObject owner) { Component c = (Component)MemberwiseClone(); c.gameObject = owner; return c; }
    }

    /// <summary>
    /// These are plain fields with no parent, so setting one never changes another, unlike Unity's
    /// linked rotation and euler angles.
    /// </summary>
    public class Transform { public Vector3 position, localEulerAngles; public Quaternion rotation; }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started, enabled;

        internal override void Wake()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (gameObject.dead) return;
            enabled = true;
            Send("OnEnable");
        }

        internal override void Die()
        {
            if (enabled) Send("OnDisable");
            if (awoken) Send("OnDestroy");
            enabled = false;
        }

        internal void Send(string message) => Engine.Find(GetType(), message)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        public void StartCoroutine(IEnumerator routine) => Engine.Run(new Engine.Routine { owner = this, e = routine });

        public void StartCoroutine(string methodName, object value = null)
        {
            IEnumerator e = (IEnumerator)Engine.Find(GetType(), methodName).Invoke(this, value == null ? null : new[] { value });
            Engine.Run(new Engine.Routine { owner = this, e = e, name = methodName });
        }

        public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
    }

    public class Animator : Component { public string told; public void SetBool(string name, bool value) => told = name + " " + value; }
    /// <summary>
    /// Play only sets a flag that never clears; in Unity isPlaying turns false when the clip ends.
    /// </summary>
    public class Animation : Component { public bool isPlaying; public void Play() => isPlaying = true; }
    public class ParticleSystem : Component { }
    public class Renderer : Component { public string sortingLayerName; }
    public class AudioClip : Object { }
    public class AudioSource : Component { public void PlayOneShot(AudioClip clip) => Engine.Show("♪ " + clip.name); }
    public class WaitForEndOfFrame { }
    public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        /// <summary>
        /// The comparison is exact here; Unity's == treats nearly equal vectors as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    /// <summary>
    /// It holds no components, unlike Unity's identity of (0, 0, 0, 1).
    /// </summary>
    public struct Quaternion { public static Quaternion identity => new Quaternion(); }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f);
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        /// <summary>
        /// With no values LINQ throws here, where Unity returns 0.
        /// </summary>
        public static float Max(params float[] values) => values.Max();
        public static float Min(params float[] values) => values.Min();
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Cos(float f) => (float)Math.Cos(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1f, realtimeSinceStartup;
        /// <summary>
        /// A constant here; in Unity it is a setting that defaults to 0.02.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        internal static List<string> down = new List<string>();
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
    }

    public static class Application
    {
        public static string loadedLevelName;
        public static void LoadLevel(string name) => Engine.loads.Add((name, false));
        /// <summary>
        /// Returns nothing, where Unity returns an AsyncOperation; the load just waits in the queue
        /// with the others.
        /// </summary>
        public static void LoadLevelAdditiveAsync(string name) => Engine.loads.Add((name, true));
    }

    public struct LayerMask
    {
        /// <summary>
        /// Unknown names get a new number here rather than -1 as in Unity.
        /// </summary>
        static List<string> names = new List<string>();
        // User layers start at 8, after the default layer 0.
        public static int NameToLayer(string layerName) { if (!names.Contains(layerName)) names.Add(layerName); return names.IndexOf(layerName) + 8; }
    }

    // The host's side: scene builders by name, frames, key presses, the screen and speaker, and the serializer.
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static Action<string> Show = Console.WriteLine;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(GameObject, float)> doomed = new List<(GameObject, float)>();
        internal static List<(string, bool)> loads = new List<(string, bool)>();
        internal static bool building, loading;
        static int frame;
        static float fixedTime;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<FieldInfo, object> fresh = new Dictionary<FieldInfo, object>();
        const BindingFlags Declared = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal class Routine { public MonoBehaviour owner; public IEnumerator e; public string name; public int frame; public float time; public bool endOfFrame; }

        // Presses a button or key for the next frame.
        public static void Press(string key) => Input.down.Add(key);

        // Sets a field, private or not, as the serializer does from a scene file.
        public static T Set<T>(this T target, string field, object value)
        {
            FieldInfo f = null;
            for (Type t = target.GetType(); f == null; t = t.BaseType) f = t.GetField(field, Declared | BindingFlags.Instance);
            f.SetValue(target, value);
            return target;
        }

        // A clean world, as Unity's domain reload gives: each static field of the engine and the scripts back to its
        // first value, each collection new and empty.
        public static void Reset()
        {
            if (fresh.Count == 0)
                foreach (Type type in typeof(Engine).Assembly.GetTypes())
                    for (Type t = type; t != null && !t.ContainsGenericParameters && t.Assembly == typeof(Engine).Assembly; t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(Declared | BindingFlags.Static)) if (!f.IsLiteral && !f.IsInitOnly) fresh[f] = f.GetValue(null);
            foreach (KeyValuePair<FieldInfo, object> f in fresh)
                f.Key.SetValue(null, f.Value is ICollection && !(f.Value is Array) ? Activator.CreateInstance(f.Value.GetType()) : f.Value);
        }

        internal static void Add(GameObject g)
        {
            objects.Add(g);
            if (!building) g.Wake();
        }

        // A message or coroutine is found by name on the most derived class that declares it, private or not.
        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(Declared | BindingFlags.Instance).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static void Run(Routine r)
        {
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!r.e.MoveNext()) { routines.Remove(r); return; }
            WaitForSeconds wait = r.e.Current as WaitForSeconds;
            r.endOfFrame = r.e.Current is WaitForEndOfFrame;
            r.frame = frame + 1;
            r.time = wait == null ? 0f : Time.time + wait.seconds;
        }

        // Runs one frame that lasts the given real seconds.
        public static void Frame(float seconds)
        {
            frame++;
            Time.realtimeSinceStartup += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour b in all) if (b.enabled && !b.started) { b.started = true; b.Send("Start"); }
            for (; fixedTime + Time.fixedDeltaTime <= Time.time; fixedTime += Time.fixedDeltaTime)
                foreach (MonoBehaviour b in Behaviours()) if (b.enabled && b.started) b.Send("FixedUpdate");
            foreach (MonoBehaviour b in all) if (b.enabled && b.started) b.Send("Update");
            foreach (Routine r in routines.ToList()) if (routines.Contains(r) && !r.endOfFrame && frame >= r.frame && Time.time >= r.time) Step(r);
            Input.down.Clear();
            foreach (Routine r in routines.Where(r => r.endOfFrame).ToList()) if (routines.Contains(r)) Step(r);
            foreach ((GameObject, float) d in doomed.Where(d => d.Item2 <= Time.time).ToList()) { doomed.Remove(d); d.Item1.Die(); }
            while (loads.Count > 0) Load();
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Load()
        {
            (string name, bool additive) = loads[0];
            loads.RemoveAt(0);
            if (!additive)
            {
                loading = true;
                foreach (GameObject g in objects.Where(g => !g.kept).Reverse().ToList()) g.Die();
                loading = false;
                Application.loadedLevelName = name;
            }
            Show("== " + name + " ==");
            int first = objects.Count;
            building = true;
            scenes[name]();
            building = false;
            foreach (GameObject g in objects.Skip(first).ToList()) g.Wake();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown;
        public string text
        {
            get => shown;
            // The new value is printed instead of drawn, and only while its object is live and
            // active and no load is clearing the scene.
            set { if (value != shown && gameObject.live && gameObject.active && !Engine.loading) Engine.Show(value); shown = value; }
        }
    }

    public class Image : Component
    {
        public Color color = Color.white;
        public float fillAmount = 1f;
        internal override void Wake() => Engine.Show("Image " + color + " fill " + fillAmount.ToString("0.000", CultureInfo.InvariantCulture));
    }
}

namespace UnityEngine.Events { public class UnityEvent { } }

namespace UnityEngine.SocialPlatforms { }
