// Stand-in for the Unity engine's player loop (init methods, frames, Start/Update, Invoke, coroutines, Destroy) and Time: plain replacement written for the host and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Pending
        {
            internal MonoBehaviour target;
            internal string method;
            internal Object obj;
            internal double due;
        }

        const double Eps = 1e-6;
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Pending> destroys = new List<Pending>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;
        internal static int frame;
        static bool initialized;

        /// <summary>Runs the BeforeSceneLoad init methods, loadScene, then the other ones; init methods only once per process.</summary>
        public static void Start(Action loadScene)
        {
            var inits = new List<(MethodInfo m, RuntimeInitializeLoadType type)>();
            if (!initialized)
            {
                initialized = true;
                Assembly stub = typeof(Engine).Assembly;
                Func<Assembly, bool> uses = a => a == stub || a.GetReferencedAssemblies().Any(r => r.Name == stub.GetName().Name);
                // Assemblies load lazily: load what the stand-in's users reference (the game) first.
                foreach (AssemblyName r in AppDomain.CurrentDomain.GetAssemblies().Where(uses).SelectMany(a => a.GetReferencedAssemblies()).ToList())
                {
                    try
                    {
                        Assembly.Load(r);
                    }
                    catch (Exception)
                    {
                    }
                }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && uses(a)))
                {
                    foreach (MethodInfo m in a.GetTypes().SelectMany(t => t.GetMethods(Any | BindingFlags.Static)))
                    {
                        var at = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (at != null)
                        {
                            inits.Add((m, at.loadType));
                        }
                    }
                }
            }
            inits.Where(i => i.type == RuntimeInitializeLoadType.BeforeSceneLoad).ToList().ForEach(i => Call(null, i.m, null));
            loadScene?.Invoke();
            inits.Where(i => i.type != RuntimeInitializeLoadType.BeforeSceneLoad).ToList().ForEach(i => Call(null, i.m, null));
        }

        /// <summary>One frame: time, rigidbodies, Start then Update, due Invokes, coroutines, then due Destroys.</summary>
        public static void Frame(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            now += Time.deltaTime;
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            Component[] snapshot = components.ToArray();
            // Rigidbodies step once per frame by the scaled frame time, where Unity runs physics
            // in fixed timesteps, possibly several or none per frame.
            foreach (Rigidbody r in snapshot.OfType<Rigidbody>())
            {
                r.Step(Time.deltaTime);
            }
            foreach (Behaviour b in snapshot.OfType<Behaviour>())
            {
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    b.RunMessage("Start");
                }
            }
            // Only Start and Update are sent each frame; Unity's FixedUpdate and LateUpdate never
            // run here.
            foreach (Behaviour b in snapshot.OfType<Behaviour>())
            {
                if (Live(b) && b.started)
                {
                    b.RunMessage("Update");
                }
            }
            foreach (Pending p in TakeDue(invokes).Where(p => !Object.IsNull(p.target)))
            {
                MethodInfo m = FindMessage(p.target.GetType(), p.method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + p.target.GetType().Name + "." + p.method + " couldn't be called.");
                }
                else
                {
                    Call(p.target, m, null);
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                co.done |= Object.IsNull(co.owner);
                if (!co.done && co.lastFrame != frame && now + Eps >= co.wakeAt)
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(co => co.done);
            for (List<Pending> due = TakeDue(destroys); due.Count > 0; due = TakeDue(destroys))
            {
                due.ForEach(p => DestroyNow(p.obj));
            }
        }

        /// <summary>Frames of 1/60 s until the given time has passed.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds * 60.0 - 1e-3); i > 0; i--)
            {
                Frame(1f / 60f);
            }
        }

        /// <summary>Destroys at once every root object not marked DontDestroyOnLoad.</summary>
        public static void UnloadScene()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.transform.parentT is null && !g.dontDestroy)
                {
                    DestroyNow(g);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        static List<Pending> TakeDue(List<Pending> list)
        {
            List<Pending> due = list.Where(p => p.due <= now + Eps).OrderBy(p => p.due).ToList();
            list.RemoveAll(due.Contains);
            return due;
        }

        static bool Live(Behaviour b) => !b.destroyed && b.awoken && b.isEnabled && b.go.activeInHierarchy;

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!Object.IsNull(obj))
            {
                destroys.Add(new Pending { obj = obj, due = now + t });
            }
        }

        // OnDisable of the enabled behaviours, then the object and its children are gone.
        static void DestroyNow(Object obj)
        {
            // Destroying a Transform is silently ignored here, while Unity logs an error for it.
            if (Object.IsNull(obj) || obj is Transform)
            {
                return;
            }
            var g = obj as GameObject;
            // Only OnDisable is sent; Unity also sends OnDestroy to destroyed scripts that had
            // been awake, which this stub never does.
            foreach (Behaviour b in g != null ? g.GetComponentsInChildren<Behaviour>(true) : new[] { obj as Behaviour })
            {
                if (b != null && b.notified)
                {
                    b.notified = false;
                    b.RunMessage("OnDisable");
                }
            }
            if (g != null)
            {
                g.transform.Attach(null);
                MarkDestroyed(g);
            }
            else
            {
                obj.destroyed = true;
                (obj as Component)?.go.components.Remove((Component)obj);
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            g.transform.children.ForEach(t => MarkDestroyed(t.go));
        }

        // Awake/OnEnable/OnDisable for an object and its children after a change: root first, in component order.
        internal static void Refresh(GameObject g)
        {
            if (!g.destroyed)
            {
                g.components.OfType<Behaviour>().ToList().ForEach(b => b.Sync());
                g.transform.children.ToList().ForEach(t => Refresh(t.go));
            }
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(Behaviour); t = t.BaseType)
                {
                    m = t.GetMethod(name, Any | BindingFlags.Instance, null, Type.EmptyTypes, null);
                }
                messages[(type, name)] = m;
            }
            return m;
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            // Exceptions from a message escape unwrapped and end the current Frame call, while
            // Unity logs them and goes on with the other scripts.
            if (m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null) is System.Collections.IEnumerator e && target is MonoBehaviour mb)
            {
                mb.StartCoroutine(e);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Equal to deltaTime here, whereas Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float timeScale { get; set; } = 1f;
    }
}
