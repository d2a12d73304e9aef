// Stand-in for Unity's player loop and scene loading: calls Unity's messages on the scripts by name,
// sends the 2D trigger messages and loads scenes as the start registered them. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side: the scene's objects and one frame of the player loop.</summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject obj, float time)> timers = new List<(GameObject, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;

        static void Send(MonoBehaviour script, string message, params object[] args)
        {
            var key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static bool Live(Behaviour part) => part.enabled && part.gameObject.activeInHierarchy;

        static MonoBehaviour[] Scripts(GameObject obj) => obj.components.OfType<MonoBehaviour>().ToArray();

        static void SendAll(string message)
        {
            foreach (var script in objects.ToArray().SelectMany(Scripts))
                if (Live(script) && script.started) Send(script, message);
        }

        /// <summary>Awake once when an object first becomes active, OnEnable on each activation.</summary>
        internal static void Wake(GameObject obj)
        {
            if (loading || !obj.activeInHierarchy) return;
            foreach (var script in Scripts(obj))
            {
                if (!script.awoken)
                {
                    script.awoken = true;
                    Send(script, "Awake");
                }
                if (script.enabled) Send(script, "OnEnable");
            }
            foreach (var child in obj.transform.children.ToArray()) Wake(child.gameObject);
        }

        public static void Frame()
        {
            foreach (var script in objects.ToArray().SelectMany(Scripts))
                if (Live(script) && !script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            // FixedUpdate runs exactly once per frame here. Unity may run it zero or several times
            // in a frame to keep its fixed step.
            if (Time.timeScale > 0)
            {
                SendAll("FixedUpdate");
                Triggers();
            }
            SendAll("Update");
            SendAll("LateUpdate");
            Time.time += Time.deltaTime;
            foreach (var timer in timers.Where(timer => timer.time <= Time.time).ToArray())
            {
                timers.Remove(timer);
                timer.obj.Remove();
            }
            Input.fireDown = Input.fireUp = false;
            if (SceneManagement.SceneManager.next != null) Load();
        }

        static void Triggers()
        {
            // Every pair of live colliders is tested as boxes, ignoring rotation. Unlike Unity,
            // neither a Rigidbody2D nor a trigger flag is needed, so any two overlapping colliders
            // get OnTriggerEnter2D.
            var colliders = objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(Live).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 gap = a.transform.position - b.transform.position;
                    if (Math.Abs(gap.x) * 2 < a.size.x + b.size.x && Math.Abs(gap.y) * 2 < a.size.y + b.size.y) now.Add((a, b));
                }
            foreach (var (a, b) in now.Except(touching).ToArray())
                if (Live(a) && Live(b))
                {
                    Touch(a, b, "OnTriggerEnter2D");
                    Touch(b, a, "OnTriggerEnter2D");
                }
            foreach (var (a, b) in touching.Except(now).ToArray())
            {
                Touch(a, b, "OnTriggerExit2D");
                Touch(b, a, "OnTriggerExit2D");
            }
            touching = now;
        }

        static void Touch(Collider2D self, Collider2D other, string message)
        {
            foreach (var script in Scripts(self.gameObject))
                if (Live(script)) Send(script, message, other);
        }

        /// <summary>The old scene's objects go, the new one is built, then all Awakes run before any Start.</summary>
        static void Load()
        {
            var build = SceneManagement.SceneManager.scenes[SceneManagement.SceneManager.next];
            SceneManagement.SceneManager.next = null;
            objects.Clear();
            timers.Clear();
            touching.Clear();
            loading = true;
            build();
            loading = false;
            foreach (var obj in objects.ToArray())
                if (obj.transform.parent == null) Wake(obj);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>How each scene is built, registered by the start.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string next;

        public static void LoadScene(string sceneName) => next = sceneName;
    }
}
