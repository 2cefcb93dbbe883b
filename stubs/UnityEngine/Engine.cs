// Stand-in for the Unity engine (not Unity itself): the frame loop, scene loading, time, touch input and 2D triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // What the host drives: the scenes it registers, and one simulated frame of 1/60 s at a time.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static string pending;
        internal static bool loading;
        static HashSet<(BoxCollider2D, BoxCollider2D)> overlaps = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double until;
        }

        public static void Start(string scene)
        {
            foreach (var gameObject in objects.ToArray())
                Object.Destroy(gameObject);
            Time.timeScale = 1;
            Input.touching = Input.wasTouching = false;
            Application.quitting = false;
            SceneManagement.SceneManager.LoadScene(scene);
            Load();
            Step();
        }

        public static void Step()
        {
            Time.now += Time.deltaTime;
            foreach (var behaviour in Behaviours())
            {
                behaviour.Wake();
                if (!behaviour.started && Alive(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (var behaviour in Behaviours())
                if (Alive(behaviour))
                    behaviour.Call("Update");
            foreach (var routine in routines.ToArray())
                if (routines.Contains(routine) && routine.until <= Time.now)
                    Resume(routine);
            Physics();
            Input.wasTouching = Input.touching;
            if (pending != null)
                Load();
        }

        static MonoBehaviour[] Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();

        static bool Alive(Component component) => component && component.gameObject.activeInHierarchy;

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (routine.steps.MoveNext())
            {
                routine.until = Time.now + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
                routines.Add(routine);
            }
        }

        static void Load()
        {
            string scene = pending;
            pending = null;
            foreach (var gameObject in objects.ToArray())
                if (!gameObject.keep)
                    Object.Destroy(gameObject);
            overlaps.Clear();
            Time.levelStart = Time.now;
            Console.WriteLine("Scene: " + scene);
            loading = true;
            scenes[scene]();
            loading = false;
            foreach (var gameObject in objects.ToArray())
                gameObject.Wake();
        }

        static void Physics()
        {
            var boxes = objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToArray();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                    if (Overlap(boxes[i], boxes[j]))
                        now.Add((boxes[i], boxes[j]));
            foreach (var (a, b) in now.Except(overlaps))
                Trigger("OnTriggerEnter2D", a, b);
            foreach (var (a, b) in overlaps.Except(now))
                Trigger("OnTriggerExit2D", a, b);
            overlaps = now;
        }

        /// <summary>
        /// Sizes are used unscaled, and any overlapping pair gets trigger messages. Unity scales a
        /// box by its transform, and sends OnTriggerEnter2D only when one collider is a trigger and
        /// one object has a Rigidbody2D.
        /// </summary>
        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            return Mathf.Abs(p.x - q.x) * 2 < a.size.x + b.size.x && Mathf.Abs(p.y - q.y) * 2 < a.size.y + b.size.y;
        }

        static void Trigger(string message, Collider2D a, Collider2D b)
        {
            foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToArray())
                behaviour.Call(message, b);
            foreach (var behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToArray())
                behaviour.Call(message, a);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        internal static double now, levelStart;
        public static float deltaTime => timeScale / 60;
        public static float time => (float)now;
        public static float timeSinceLevelLoad => (float)(now - levelStart);
    }

    // The host sets the touch between frames; Unity reports a finger through the mouse calls.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool touching;
        internal static bool wasTouching;

        /// <summary>
        /// The button number is ignored, so every button reads the one touch; Unity reports each
        /// mouse button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => touching && !wasTouching;
        public static bool GetMouseButton(int button) => touching;
        public static bool GetMouseButtonUp(int button) => !touching && wasTouching;
    }

    public static class Application
    {
        public static bool quitting;

        public static void Quit()
        {
            // This stub only sets the flag Host.Main checks and prints a line; a Unity build quits
            // the application.
            quitting = true;
            Console.WriteLine("Application.Quit");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
