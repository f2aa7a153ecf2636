// Stand-in for the Unity player that runs the game: the loaded scene, the frame loop in simulated
// time (0.02 s a frame), messages, coroutines, delayed destruction, scene loading and a small
// physics step; with Time, Application, Input, Screen and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The scenes that the start registers, by build index.</summary>
        public static Action[] scenes;

        /// <summary>Set by Application.Quit; the start's loop ends.</summary>
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject target, double due)> doomed = new List<(GameObject, double)>();
        internal static double time;
        internal static int level = -1;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resume;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>Clears the loaded scene and builds scene index.</summary>
        public static void Load(int index)
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            contacts.Clear();
            scenes[index]();
        }

        /// <summary>Takes a built hierarchy out of the scene, as a prefab: never updated or found.</summary>
        public static GameObject Prefab(GameObject root)
        {
            Remove(root);
            return root;
        }

        /// <summary>
        /// One frame: fixed step (FixedUpdate, then physics) unless time is frozen, Start for new
        /// behaviours, Update, coroutines, pending Destroy, then a pending LoadLevel.
        /// </summary>
        public static void Frame()
        {
            time += Time.deltaTime;
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics();
            }
            List<MonoBehaviour> fresh;
            while ((fresh = Components().OfType<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            Send("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!objects.Contains(routine.owner.gameObject))
                {
                    routines.Remove(routine);
                }
                else if (routine.resume <= time + 1e-4)
                {
                    Step(routine);
                }
            }
            foreach ((GameObject target, double due) item in doomed.Where(d => d.due <= time + 1e-4).ToList())
            {
                doomed.Remove(item);
                item.target.transform.parent?.children.Remove(item.target.transform);
                Remove(item.target);
            }
            Input.mouseDown = false;
            Input.mouseUp = false;
            if (level >= 0)
            {
                int index = level;
                level = -1;
                Load(index);
            }
        }

        internal static IEnumerable<Component> Components() => objects.SelectMany(o => o.components);

        /// <summary>Calls a message by name, private ones included, where the component has it.</summary>
        internal static object Call(Component target, string message, object argument = null)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] arguments = method?.GetParameters().Length == 1 ? new[] { argument } : null;
            return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.resume = time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Components().OfType<MonoBehaviour>().Where(b => b.started).ToList())
            {
                Call(behaviour, message);
            }
        }

        static void Remove(GameObject target)
        {
            objects.Remove(target);
            foreach (Transform child in target.transform.children)
            {
                Remove(child.gameObject);
            }
        }

        /// <summary>
        /// Moves each body by its velocity, then tests its collider against every other one: a new
        /// overlap calls OnTriggerEnter on both sides where either is a trigger, else OnCollisionEnter.
        /// </summary>
        static void Physics()
        {
            List<BoxCollider> colliders = Components().OfType<BoxCollider>().ToList();
            foreach (Rigidbody body in Components().OfType<Rigidbody>().ToList())
            {
                body.velocity = body.velocity * Math.Max(0f, 1f - body.drag * Time.step);
                body.transform.position = body.transform.position + body.velocity * Time.step;
                BoxCollider own = body.GetComponent<BoxCollider>();
                if (own == null)
                {
                    continue;
                }
                foreach (BoxCollider other in colliders.Where(c => c.gameObject != body.gameObject))
                {
                    if (!own.Overlaps(other))
                    {
                        contacts.Remove((own, other));
                    }
                    else if (contacts.Add((own, other)))
                    {
                        bool trigger = own.isTrigger || other.isTrigger;
                        string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
                        own.gameObject.Send(message, trigger ? other : new Collision());
                        other.gameObject.Send(message, trigger ? own : new Collision());
                    }
                }
            }
        }
    }

    public static class Time
    {
        internal const float step = 0.02f;

        public static float timeScale = 1f;

        public static float deltaTime => step * timeScale;

        public static float unscaledDeltaTime => step;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Host.level = index;

        public static void Quit() => Host.quit = true;

        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
    }

    /// <summary>The pointer, set by the start for each frame; a press or release lasts one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown;
        public static bool mouseUp;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
    }

    public static class Screen
    {
        public static int width = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
