// Stand-in for the Unity engine (not the engine itself): objects, components, the frame loop,
// coroutines, time and scene loading, with only the members that src/ calls. Engine is the
// host's side: it registers the scenes, sets the floor and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Components on active objects, disabled ones included.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : class
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake and OnEnable on a new component at once; this sends nothing, and
            // Start waits for the next Step.
            var component = new T { gameObject = this };
            Components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so turning it on or off sends no OnEnable or OnDisable, as
        /// Unity's property would.
        /// </summary>
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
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

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame lasts 1/60 s times timeScale here, unlike Unity, where deltaTime follows the
        /// real length of the frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public enum KeyCode { Alpha0, C, V, R, F, Equals, Minus, LeftShift }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        // The side of the square floor around the origin; off its edge things fall.
        public static float FloorSize = 40;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static string SceneToLoad;
        static readonly Dictionary<IEnumerator, double> waiting = new Dictionary<IEnumerator, double>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static double now;

        // One frame: Start for the newly enabled, trigger messages, Update, then the coroutines whose
        // wait is over, and a scene load asked for during the frame.
        public static void Step()
        {
            now += Time.deltaTime;
            var behaviours = Object.FindObjectsOfType<Behaviour>();
            foreach (var behaviour in behaviours)
            {
                if (Live(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Triggers();
            foreach (var behaviour in behaviours)
            {
                if (Live(behaviour) && behaviour.started)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (var routine in waiting.Where(w => now >= w.Value - 1e-6).Select(w => w.Key).ToList())
            {
                waiting.Remove(routine);
                Resume(routine);
            }
            if (SceneToLoad != null)
            {
                var scene = Scenes[SceneToLoad];
                SceneToLoad = null;
                Clear();
                scene();
            }
        }

        public static void Clear()
        {
            Objects.Clear();
            waiting.Clear();
            overlaps.Clear();
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Only WaitForSeconds may be yielded here; anything else, null included, throws
                // InvalidCastException, whereas Unity takes null as a wait of one frame.
                waiting[routine] = now + ((WaitForSeconds)routine.Current).seconds;
            }
        }

        static bool Live(Behaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void Send(Behaviour behaviour, string message, params object[] args)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, args);
        }

        // Colliders are spheres: an enabled non-trigger collider overlapping an enabled trigger
        // sends OnTriggerEnter to the trigger's behaviours, and OnTriggerExit when that stops.
        static void Triggers()
        {
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
            var current = new HashSet<(Collider, Collider)>(
                from trigger in colliders where trigger.isTrigger
                from other in colliders where !other.isTrigger && Vector3.Distance(trigger.transform.position, other.transform.position) < trigger.radius + other.radius
                select (trigger, other));
            foreach (var (trigger, other) in current.Except(overlaps).ToList())
            {
                // Only the trigger's own behaviours hear of the overlap here, and no Rigidbody is
                // needed. Unity also tells the other collider's object and needs a Rigidbody on
                // one of the two.
                SendAll(trigger, "OnTriggerEnter", other);
            }
            foreach (var (trigger, other) in overlaps.Except(current).ToList())
            {
                SendAll(trigger, "OnTriggerExit", other);
            }
            overlaps = current;
        }

        static void SendAll(Collider trigger, string message, Collider other)
        {
            foreach (var behaviour in trigger.gameObject.Components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, other);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Prints what it loads; the frame ends before the scene is built anew.
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("loads " + sceneName);
            Engine.SceneToLoad = sceneName;
        }
    }
}
