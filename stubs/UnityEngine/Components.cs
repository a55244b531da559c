// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and coroutines: plain replacement written from the game's calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();

        public override string name
        {
            get => go.name;
            set => go.name = value;
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true, awoken, notified, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Sync();
                }
            }
        }

        // Brings Awake/OnEnable/OnDisable in line with the current state; never sends OnEnable twice in a row.
        internal void Sync()
        {
            if (destroyed || go is null)
            {
                return;
            }
            if (!awoken && go.activeInHierarchy)
            {
                awoken = true;
                RunMessage("Awake");
            }
            bool should = isEnabled && !destroyed && go.activeInHierarchy;
            if (should != notified)
            {
                notified = should;
                RunMessage(should ? "OnEnable" : "OnDisable");
            }
        }

        internal void RunMessage(string message)
        {
            var m = Engine.FindMessage(GetType(), message);
            if (m != null)
            {
                Engine.Call(this, m, null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Pending { target = this, method = methodName, due = Engine.now + time });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            c.Step();
            if (!c.done)
            {
                Engine.coroutines.Add(c);
            }
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double wakeAt;
        internal int lastFrame;
        internal bool done;

        internal Coroutine()
        {
        }

        // Runs to the next yield: null waits a frame, WaitForSeconds scaled time, an IEnumerator runs nested.
        internal void Step()
        {
            lastFrame = Engine.frame;
            wakeAt = 0;
            done = true;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                }
                else if (top.Current is IEnumerator inner)
                {
                    stack.Push(inner);
                }
                else
                {
                    // Any other yielded value, a Coroutine included, waits one frame here, whereas
                    // Unity waits for a yielded Coroutine to finish.
                    wakeAt = Engine.now + (top.Current is WaitForSeconds w ? w.seconds : 0);
                    done = false;
                    return;
                }
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
