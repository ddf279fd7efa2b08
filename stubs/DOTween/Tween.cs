// Stand-in for DOTween (DG.Tweening): tweens, tweeners and sequences with their settings.
// A tween waits out its delay, captures its start value when it starts (after the delay),
// then plays its loops with the ease; DOTween (DOTween.cs) ticks the running ones.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Holds only a handful of DOTween's eases; DOTween has many more, so the numbers behind these
    /// members differ from its own.
    /// </summary>
    public enum Ease { Unset, Linear, OutQuad, InOutQuad, OutCubic, InQuint, InOutBack }

    public enum LoopType { Restart, Yoyo }

    // Late and Fixed tweens advance on the frame tick with scaled time, like Normal ones.
    public enum UpdateType { Normal, Late, Fixed }

    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd, which this stub leaves out.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public abstract class Tween
    {
        internal const double Eps = 1e-5;

        internal object target;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative, autoKill = true, independent;
        internal TweenCallback onStart, onComplete;
        internal Action startup;
        internal bool alive = true, started, done;
        internal Sequence owner;
        internal int born;
        double elapsed;

        internal double Full { get { return loops < 0 ? double.PositiveInfinity : (double)duration * Math.Max(loops, 1); } }

        internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        // Moves this stand-alone tween on by dt seconds of its own time.
        internal void Advance(float dt)
        {
            if (done) return;
            if (TargetGone) { KillNow(); return; }
            elapsed += dt;
            if (elapsed < delay - Eps || !Begin(false)) return;
            double pos = elapsed - delay;
            bool end = pos >= Full - Eps;
            if (Goto(end ? Full : pos) && end) Finish();
        }

        internal bool Begin(bool quiet)
        {
            if (started) return alive;
            started = true;
            try { startup?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); KillNow(); return false; }
            if (!quiet) Call(onStart);
            return alive;
        }

        // Shows the tween at pos seconds past its start (all loops), playing yoyo loops backwards.
        internal bool Goto(double pos, bool quiet = false)
        {
            int loop = Math.Max(loops, 1) - 1;
            double local = duration;
            if (duration > 0 && (loops < 0 || pos < Full))
            {
                loop = (int)(pos / duration);
                local = pos - loop * (double)duration;
            }
            try { Apply(local, loop, quiet); return true; }
            catch (Exception e) { Debug.LogException(e); KillNow(); return false; }
        }

        internal abstract void Apply(double local, int loop, bool quiet);

        internal void Complete()
        {
            if (!alive || done || loops < 0) return;
            if (Begin(false) && Goto(Full, true)) Finish();
        }

        void Finish()
        {
            done = true;
            Call(onComplete);
            if (autoKill) KillNow();
        }

        internal virtual void KillNow() { alive = false; }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static float Eval(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    if (t < 0.5f) return 2f * t * t * ((s + 1f) * 2f * t - s);
                    float u = 2f * t - 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                // Any ease without its own case, Unset included, gets OutQuad's curve t(2 − t);
                // for example, t = 0.5 gives 0.75.
                default: return t * (2f - t);
            }
        }
    }

    // A tween of one value: startup captures the start (and the end when relative), apply sets
    // the value for an eased fraction.
    public sealed class Tweener : Tween
    {
        internal Action<float> apply;

        internal Tweener(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal override void Apply(double local, int loop, bool quiet)
        {
            float t = duration > 0 ? (float)(local / duration) : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            apply(Eval(ease, t));
        }
    }

    // A timeline of nested tweens, intervals and callbacks, played as one tween.
    public sealed class Sequence : Tween
    {
        struct Item { public double at; public Tween tween; public TweenCallback callback; }

        readonly List<Item> items = new List<Item>();
        double prev = -1;
        int lastLoop;

        internal Sequence()
        {
            DOTween.Add(this);
        }

        public Sequence Append(Tween t)
        {
            if (t == null || t.owner != null || !t.alive) return this;
            t.owner = this;
            items.Add(new Item { at = duration, tween = t });
            duration += t.delay + (float)t.Full;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        internal override void Apply(double local, int loop, bool quiet)
        {
            if (loop != lastLoop)
            {
                if (loopType == LoopType.Restart)
                {
                    for (int i = items.Count - 1; i >= 0; i--)
                        if (items[i].tween != null && items[i].tween.started) items[i].tween.Goto(0, true);
                    foreach (Item it in items) if (it.tween != null) it.tween.done = false;
                    prev = -1;
                }
                lastLoop = loop;
            }
            double cur = loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local;
            double lo = Math.Min(prev, cur), hi = Math.Max(prev, cur);
            prev = cur;
            for (int i = 0; i < items.Count; i++)
            {
                Item it = items[i];
                if (it.tween == null)
                {
                    if (!quiet && it.at <= cur + Eps && it.at > lo + Eps && hi == cur) Call(it.callback);
                    continue;
                }
                Tween c = it.tween;
                double start = it.at + c.delay, end = start + c.Full;
                if (!c.alive || c.TargetGone || hi + Eps < start || lo > end || (cur + Eps < start && !c.started)) continue;
                if (!c.Begin(quiet)) continue;
                double pos = Math.Min(Math.Max(cur - start, 0), c.Full);
                if (pos >= c.Full - Eps) pos = c.Full;
                if (!c.Goto(pos, quiet) || pos < c.Full || c.done) continue;
                c.done = true;
                if (!quiet) Call(c.onComplete);
            }
        }

        internal override void KillNow()
        {
            base.KillNow();
            foreach (Item it in items) if (it.tween != null) it.tween.alive = false;
        }
    }

    // Settings chained on a tween as it is made.
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            // The updateType argument is dropped and only the independent flag is kept, whereas
            // DOTween runs Fixed tweens in FixedUpdate and Late ones in LateUpdate.
            t.independent = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    // Controls for a made tween.
    public static class TweenExtensions
    {
        // Kills the tween; with complete it first jumps to the end and fires OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.alive) return;
            if (complete) t.Complete();
            t.KillNow();
        }

        // Tweens play from the frame after they are made (DOTween's default auto-play), and none
        // is ever paused here, so Play leaves a tween running as it is.
        public static T Play<T>(this T t) where T : Tween { return t; }
    }
}
