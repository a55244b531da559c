// Stand-in for the DOTween library (DG.Tweening) core: tweens, sequences and the updater, written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine, InOutSine, InBack, OutBack }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum UpdateType { Fixed }

    public enum RotateMode { Fast, LocalAxisAdd }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static GameObject updater;

        /// Creates (once) the "[DOTween]" object whose Update advances every live tween.
        public static void Init()
        {
            if (updater != null)
            {
                return;
            }
            updater = new GameObject("[DOTween]");
            updater.AddComponent<DOTweenComponent>();
            UnityEngine.Object.DontDestroyOnLoad(updater);
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(null, () => new[] { getter() }, v => setter(v[0]), new[] { endValue }, duration);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Tick(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.nested)
                {
                    continue;
                }
                if (t.TargetGone())
                {
                    t.active = false;
                }
                else if (t.Goto(t.position + dt))
                {
                    t.active = false;
                    if (t.onComplete != null)
                    {
                        t.onComplete();
                    }
                }
            }
            tweens.RemoveAll(t => !t.active || t.nested);
        }

        internal static int KillTarget(object target, bool complete)
        {
            int killed = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.target == target)
                {
                    t.Kill(complete);
                    killed++;
                }
            }
            return killed;
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Tick(Time.deltaTime);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            Tween t = new Tween(null, 0);
            t.delay = delay;
            t.onComplete = callback;
            return t;
        }
    }

    public class Tween
    {
        internal object target;
        internal float delay, duration, position;
        internal int loops = 1, lastLoop = -1;
        internal LoopType loopType;
        /// <summary>
        /// With no SetEase a tween runs Linear in this stub, since the field starts at the enum's
        /// first value; DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease;
        internal bool started, active = true, nested;
        internal TweenCallback onComplete;

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Init();
            DOTween.tweens.Add(this);
        }

        internal float Full
        {
            get { return delay + duration * Math.Max(loops, 1); }
        }

        /// Kills the tween; complete: jumps to the end value and fires OnComplete.
        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            active = false;
            if (complete)
            {
                Start();
                Step(1, loops < 0 ? Math.Max(lastLoop, 0) : loops - 1);
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        // Moves to time p (delay included); true once the last loop is done.
        internal bool Goto(float p)
        {
            position = p;
            if (p < delay)
            {
                return false;
            }
            Start();
            float local = p - delay;
            if (duration <= 0 || (loops >= 0 && local >= duration * loops))
            {
                Step(1, Math.Max(loops, 1) - 1);
                return true;
            }
            int loop = (int)(local / duration);
            if (lastLoop >= 0 && loop > lastLoop)
            {
                Step(1, lastLoop);
            }
            lastLoop = loop;
            Step(local / duration - loop, loop);
            return false;
        }

        private void Start()
        {
            if (!started)
            {
                started = true;
                OnStart();
            }
        }

        private void Step(float t, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1 - t;
            }
            Apply(Eval(ease, t), loop);
        }

        private static float Eval(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2;
                case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutBack: t -= 1; return 1 + t * t * (2.70158f * t + 1.70158f);
                default: return t;
            }
        }

        internal virtual void OnStart()
        {
        }

        internal virtual void Apply(float t, int loop)
        {
        }

        internal virtual bool TargetGone()
        {
            return target is UnityEngine.Object o && o == null;
        }
    }

    /// A tween of one value, held as floats (1 for a float, 3 for a Vector3, 4 for a Color).
    public class Tweener : Tween
    {
        private readonly Func<float[]> getter;
        private readonly Action<float[]> setter;
        private float[] start, end;
        private bool fromSet;
        internal bool shortest;

        internal Tweener(object target, Func<float[]> getter, Action<float[]> setter, float[] end, float duration)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
        }

        internal override void OnStart()
        {
            if (fromSet)
            {
                return;
            }
            start = getter();
            for (int i = 0; shortest && i < end.Length; i++)
            {
                float d = ((end[i] - start[i]) % 360 + 540) % 360 - 180;
                end[i] = start[i] + d;
            }
        }

        internal override void Apply(float t, int loop)
        {
            float k = loopType == LoopType.Incremental ? t + loop : t;
            float[] v = new float[end.Length];
            for (int i = 0; i < v.Length; i++)
            {
                v[i] = start[i] + (end[i] - start[i]) * k;
            }
            setter(v);
        }

        internal void DoFrom()
        {
            start = end;
            end = getter();
            fromSet = true;
            setter(start);
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> items = new List<Tween>();
        private readonly List<float> times = new List<float>();
        private float lastTime;

        internal Sequence() : base(null, 0)
        {
        }

        public Sequence Append(Tween t)
        {
            lastTime = duration;
            return Insert(t, duration);
        }

        /// Runs t with the previously appended tween.
        public Sequence Join(Tween t)
        {
            return Insert(t, lastTime);
        }

        public Sequence AppendInterval(float interval)
        {
            lastTime = duration;
            duration += interval;
            return this;
        }

        private Sequence Insert(Tween t, float time)
        {
            t.nested = true;
            items.Add(t);
            times.Add(time);
            duration = Math.Max(duration, time + t.Full);
            return this;
        }

        internal override void Apply(float t, int loop)
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Goto(t * duration - times[i]);
            }
        }

        internal override bool TargetGone()
        {
            return items.Exists(i => i.TargetGone());
        }
    }
}
