// Stand-in for the Unity engine, written from what src/ calls; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, map);
            foreach (var (from, to) in map)
            {
                foreach (var f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var v = f.GetValue(from);
                    // Lists and dictionaries stay the copy's own.
                    if (v is null or ValueType or string or Object)
                    {
                        f.SetValue(to, v is Object o && map.ContainsKey(o) ? map[o] : v);
                    }
                }
            }
            copy.name += "(Clone)";
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            map[original] = copy;
            foreach (var c in original.parts)
            {
                map[c] = c is Transform ? copy.transform : copy.Add(c.GetType());
            }
            original.transform.children.ForEach(t => Copy(t.gameObject, map).transform.parent = copy.transform);
            return copy;
        }

        /// <summary>
        /// Destroy casts to GameObject here, so destroying a component throws, unlike Unity, which
        /// removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
    }

    public class GameObject : Object
    {
        public string tag;
        public int layer;
        public Transform transform;
        internal List<Component> parts = new();
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            if (!prefab)
            {
                Engine.scene.Add(this);
            }
        }

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            parts.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));
        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        Vector3 local;
        Transform up;
        internal List<Transform> children = new();
        /// <summary>
        /// Setting parent keeps the old position as the local offset, so the object shifts by the
        /// parent's position, unlike Unity, which keeps the world position. A null parent throws
        /// here, where Unity unparents.
        /// </summary>
        public Transform parent { get => up; set { up = value; value.children.Add(this); } }
        public Vector3 position { get => up ? up.position + local : local; set => local = up ? value - up.position : value; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = Distance(current, target);
            return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 s here, unlike Unity, where deltaTime varies from frame
        /// to frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        internal static float now;
    }

    public static class Random
    {
        static System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    // keys: the frame's button names, and "up" or "down".
    public static class Input
    {
        public static HashSet<string> keys = new();
        /// <summary>
        /// The axis name is ignored: any axis reads "up" minus "down", unlike Unity, which reads
        /// the named axis.
        /// </summary>
        public static float GetAxisRaw(string axisName) => (keys.Contains("up") ? 1 : 0) - (keys.Contains("down") ? 1 : 0);
        public static bool GetButtonDown(string buttonName) => keys.Contains(buttonName);
        public static void ResetInputAxes() => keys.Clear();
    }

    public class Collider2D : Component
    {
        public float radius = 0.4f;
        internal bool Meets(Vector3 point, float r) => Vector3.Distance(transform.position, point) < radius + r;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector3 point, float radius, LayerMask layerMask) =>
            Engine.Colliders().FirstOrDefault(c => (layerMask.value >> c.gameObject.layer & 1) == 1 && c.Meets(point, radius));
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
        public bool flipX;
    }

    public class Animator : Component
    {
        internal Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float end;
        public bool isPlaying => playing && (loop || Time.now < end);

        public void Play()
        {
            playing = true;
            end = Time.now + clip.length;
        }

        public void Stop() => playing = false;
        /// <summary>
        /// Only writes the clip's name to the console, unlike Unity, which plays it.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound " + clip.name);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    // For the host: Load builds a scene through build, Frame runs a frame.
    public static class Engine
    {
        public static List<GameObject> scene = new();
        public static string sceneName;
        public static Action<string> build;
        public static bool quit;
        internal static string pending;
        internal static List<GameObject> doomed = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();

        public static void Load(string name)
        {
            scene.ToList().ForEach(Remove);
            pending = null;
            build(sceneName = name);
        }

        public static void Frame()
        {
            var parts = scene.SelectMany(g => g.parts).ToList();
            var fresh = parts.OfType<MonoBehaviour>().Where(m => !m.started).ToList();
            fresh.ForEach(m => m.started = true);
            Call(fresh, "Start");
            Call(parts, "Update");
            var colliders = Colliders().ToList();
            var now = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Where(b => a.Meets(b.transform.position, b.radius)).Select(b => (a, b))).ToHashSet();
            // Only enter messages are sent, for each newly overlapping pair whatever its layers.
            // Unity also sends stay and exit messages and follows its layer collision settings.
            foreach (var (a, b) in now.Except(touching))
            {
                Call(a.gameObject.parts, "OnTriggerEnter2D", b);
                Call(b.gameObject.parts, "OnTriggerEnter2D", a);
            }
            touching = now;
            doomed.ForEach(Remove);
            doomed.Clear();
            if (pending != null)
            {
                Load(pending);
            }
            Input.keys.Clear();
            Time.now += Time.deltaTime;
        }

        internal static IEnumerable<Collider2D> Colliders() => scene.SelectMany(g => g.parts).OfType<Collider2D>();

        // The scripts' messages are private: they are called by name.
        static void Call(IEnumerable<Component> parts, string method, params object[] args)
        {
            foreach (var m in parts.OfType<MonoBehaviour>())
            {
                m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(m, args);
            }
        }

        static void Remove(GameObject g)
        {
            g.destroyed = true;
            scene.Remove(g);
            g.transform.children.ForEach(t => Remove(t.gameObject));
        }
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
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
