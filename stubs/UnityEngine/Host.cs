// A plain stand-in for the Unity engine, which these machines lack: the scene, the frame that Unity
// runs, time and input. Host is the stand-in's own door for the program that plays Unity's part: it
// runs frames, presses keys, sets a script's serialized fields and empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>Only in the frame a key went down.</summary>
        public static bool anyKeyDown => down.Count > 0;
    }

    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;
            public long frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>(), destroying = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool inFrame;
        internal static string scene = "", loading;
        static long frames;

        public static void Press(KeyCode key)
        {
            if (Input.held.Add(key)) Input.down.Add(key);
        }

        public static void Release(KeyCode key) => Input.held.Remove(key);

        /// <summary>Sets a script's field, public or [SerializeField], as the scene would.</summary>
        public static void Set(object script, string field, object value) =>
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);

        /// <summary>An empty scene, time at 0, no key held.</summary>
        public static void Clear()
        {
            objects.Clear();
            destroying.Clear();
            routines.Clear();
            touching.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Time.time = 0;
            scene = "";
            loading = null;
            Application.isPlaying = true;
        }

        /// <summary>
        /// One frame: wake what waits, Start, FixedUpdate, the physics step, Update, coroutines, then the
        /// destroys and a scene load asked for.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            inFrame = true;
            frames++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var b in Behaviours()) b.Sync();
            foreach (var b in Behaviours())
            {
                if (b.started || !b.on) continue;
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here, with Time.deltaTime at the frame's
            // time. Unity runs it on a fixed timestep, zero or more times per frame, with
            // deltaTime then giving the fixed step.
            foreach (var b in Behaviours()) if (b.running) Call(b, "FixedUpdate");
            Step(deltaTime);
            foreach (var b in Behaviours()) if (b.running) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < frames && Time.time >= r.until)
                {
                    routines.Remove(r);
                    Resume(r);
                }
            }
            if (loading != null)
            {
                destroying.AddRange(objects.Where(o => o.transform.parent == null && !o.kept));
                (scene, loading) = (loading, null);
            }
            foreach (var o in destroying)
            {
                o.transform.Attach(null);
                o.Remove();
            }
            destroying.Clear();
            Input.down.Clear();
            inFrame = false;
        }

        static List<Behaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<Behaviour>()).ToList();

        static void Step(float dt)
        {
            var live = objects.Where(o => o.activeInHierarchy).ToList();
            foreach (var body in live.Select(o => o.GetComponent<Rigidbody>()))
                if (body != null && !body.isKinematic && !body.asleep) body.Step(dt);

            var colliders = live.SelectMany(o => o.components.OfType<Collider>()).ToList();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Only pairs with a trigger side ever meet here. Two solid colliders pass
                    // through each other, and no OnCollision message is sent, unlike in Unity.
                    if ((a.isTrigger || b.isTrigger) && (bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && a.Overlaps(b))
                        now.Add((a, b));
                }
            }
            foreach (var pair in touching) if (!now.Contains(pair)) Send(pair, "OnTriggerExit");
            foreach (var pair in now)
            {
                if (!touching.Contains(pair)) Send(pair, "OnTriggerEnter");
                Send(pair, "OnTriggerStay");
            }
            touching = now;
        }

        static void Send((Collider a, Collider b) pair, string message)
        {
            foreach (var (to, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (to.gameObject.activeInHierarchy)
                    foreach (var script in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(script, message, other);
        }

        /// <summary>Calls a script's message by name; an exception is printed and the frame goes on.</summary>
        internal static void Call(Behaviour script, string message, params object[] args)
        {
            var key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Resume(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) return;
                r.until = r.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                r.frame = frames;
                routines.Add(r);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
    }
}
