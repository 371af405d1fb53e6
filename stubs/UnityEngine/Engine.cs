// Stand-in for the Unity engine: the player loop, time, coroutines, invokes, destroys and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the game as Unity's player loop would, in frames of 0.02 s.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string sceneName = "";
        internal static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Routine> invokes = new List<Routine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string method;
            public float due, rate;
            public int frame;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--)
            {
                Step();
            }
        }

        static void Step()
        {
            frame++;
            Phase(b => !b.awoken && (b.awoken = true), "Awake", "OnEnable");
            Phase(b => b.awoken && b.enabled && !b.started && (b.started = true), "Start");
            // FixedUpdate runs exactly once per frame here, where Unity may run it zero or several
            // times in a frame.
            Phase(b => b.started && b.enabled, "FixedUpdate");
            Physics.Step();
            Phase(b => b.started && b.enabled, "Update");
            routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);
            foreach (Routine r in routines.Where(Due).ToList())
            {
                routines.Remove(r);
                Advance(r);
            }
            invokes.RemoveAll(r => !r.owner);
            foreach (Routine r in invokes.Where(Due).ToList())
            {
                r.due += r.rate;
                Call(r.owner, r.method);
            }
            Phase(b => b.started && b.enabled, "OnGUI");
            foreach (var d in destroys.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static bool Due(Routine r) => r.frame < frame && r.due <= Time.time + 1e-4f;

        static void Phase(Func<MonoBehaviour, bool> when, params string[] messages)
        {
            foreach (MonoBehaviour b in objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy && when(b))
                {
                    foreach (string message in messages)
                    {
                        Call(b, message);
                    }
                }
            }
        }

        /// <summary>
        /// Calls a method by name, private or public, as Unity calls its messages.
        /// </summary>
        internal static object Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = b.destroyed ? null : b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        internal static void Enable(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled).ToList())
            {
                Call(b, "OnEnable");
            }
            foreach (Transform child in g.transform.children.Where(c => c.gameObject.active).ToList())
            {
                Enable(child.gameObject);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Advance(new Routine { owner = owner, steps = steps });
            return new Coroutine();
        }

        /// <summary>
        /// Runs a coroutine to its next yield: WaitForSeconds resumes it that much later, anything
        /// else on the next frame.
        /// </summary>
        static void Advance(Routine r)
        {
            if (r.steps.MoveNext())
            {
                r.due = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
                r.frame = frame;
                routines.Add(r);
            }
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new Routine { owner = owner, method = method, due = Time.time + time, rate = rate, frame = -1 });

        internal static void CancelInvoke(MonoBehaviour owner) => invokes.RemoveAll(r => r.owner == owner);

        internal static void Destroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                g.transform.parent = null;
                g.components.ForEach(c => c.destroyed = true);
                objects.Remove(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
            }
            else
            {
                return;
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Ends the current scene: every object is gone and time is back to 0.
        /// </summary>
        internal static void Load(string name)
        {
            objects.ToList().ForEach(DestroyNow);
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            Physics.contacts.Clear();
            frame = 0;
            sceneName = name;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s in this stub, so every frame is one physics step long, while Unity's
        /// deltaTime is the length of the last frame and varies.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Clears the scene at once, unlike Unity, which finishes loading in the next frame. The
        /// clear also sets frame to 0, so Time.time restarts, which Unity's Time.time does not do
        /// on a scene load.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
