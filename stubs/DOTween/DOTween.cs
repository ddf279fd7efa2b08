// Stand-in for DOTween (DG.Tweening): the static DOTween class and the tween runner, ticked by
// the stand-in frame loop (UnityEngine.EngineLoop.Tick). A tween made in a frame (or between
// frames) starts moving on the next frame's tick: a tween of d seconds made at game time T ends
// at T + d.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(null, () => getter(), v => setter(v), endValue, duration, (a, b) => a + b, (a, b, k) => a + (b - a) * k);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(null, () => getter(), v => setter(v), endValue, duration, (a, b) => a + b, (a, b, k) => a + (b - a) * k);
        }

        public static Sequence Sequence() { return new Sequence(); }

        // Completes every running tween whose target is targetOrId; returns how many.
        public static int Complete(object targetOrId)
        {
            if (targetOrId == null) return 0;
            int n = 0, count = tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = tweens[i];
                if (t.alive && !t.done && t.owner == null && ReferenceEquals(t.target, targetOrId)) { t.Complete(); n++; }
            }
            return n;
        }

        // Kills every running tween whose target is targetOrId; returns how many.
        public static int Kill(object targetOrId)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (t.alive && t.owner == null && ReferenceEquals(t.target, targetOrId)) { t.Kill(); n++; }
            return n;
        }

        // A tween of one value from its value at start to end (or start + end when relative).
        internal static Tweener Make<T>(object target, System.Func<T> get, System.Action<T> set, T end, float duration,
            System.Func<T, T, T> add, System.Func<T, T, float, T> lerp)
        {
            T from = default(T), to = default(T);
            Tweener tw = new Tweener(target, duration);
            tw.startup = () => { from = get(); to = tw.isRelative ? add(from, end) : end; };
            tw.apply = k => set(lerp(from, to, k));
            return tw;
        }

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.Tick += OnTick;
                EngineLoop.Reset += OnReset;
            }
            t.born = Time.frameCount;
            tweens.Add(t);
        }

        static void OnTick(float deltaTime, float unscaledDeltaTime)
        {
            // Tweens made in this frame (also those added while this runs) wait for the next tick.
            for (int i = 0; i < tweens.Count; i++)
            {
                Tween t = tweens[i];
                if (t.alive && t.owner == null && t.born < Time.frameCount) t.Advance(t.independent ? unscaledDeltaTime : deltaTime);
            }
            tweens.RemoveAll(t => !t.alive || t.owner != null);
        }

        static void OnReset()
        {
            tweens.Clear();
            hooked = false;
            EngineLoop.Tick -= OnTick;
            EngineLoop.Reset -= OnReset;
        }
    }
}
