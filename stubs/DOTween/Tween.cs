// Stand-in for DOTween's Tween, Tweener and TweenerCore, with the setting and control extensions the game calls.
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object target, id;
        internal float delay, duration, elapsedDelay, position;
        internal int loops = 1, completedLoops, frame;
        internal LoopType loopType;
        internal Ease ease;
        internal AnimationCurve curve;
        internal bool independent, autoKill = true, playing = true, started, delayDone, complete, killed;
        internal Sequence parent;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;

        internal Tween(float duration, Ease ease) { this.duration = duration; this.ease = ease; DOTween.Add(this); }

        public float fullPosition { get { return completedLoops * duration + position; } set { GoTo(value); } }
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal abstract void Startup();
        // f: eased fraction of the current loop; n, prev: loop index now and before.
        internal abstract void Render(float f, int n, int prev);

        internal void Tick(float dt)
        {
            if (!delayDone)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay; delayDone = true;
            }
            GoTo(fullPosition + dt);
        }

        // Moves to a position on the tween's own time line (loops included, delay excluded).
        internal void GoTo(float to)
        {
            if (killed) return;
            if (!started) { started = true; Startup(); onStart?.Invoke(); if (killed) return; }
            float total = duration > 0 ? FullDuration : 0;
            to = Math.Max(0, Math.Min(to, total));
            bool done = to >= total;
            int all = Math.Max(loops, 1), prev = completedLoops, stepsBefore = complete ? all : prev;
            int n = done ? all - 1 : (int)(to / duration);
            completedLoops = n;
            position = done ? duration : to - n * duration;
            float t = duration > 0 ? position / duration : 1;
            if (loopType == LoopType.Yoyo && n % 2 == 1) t = 1 - t;
            Render(Eases.Evaluate(ease, curve, t), n, prev);
            if (killed) return;
            onUpdate?.Invoke();
            for (int i = stepsBefore; i < (done ? all : n) && !killed; i++) onStepComplete?.Invoke();
            bool was = complete;
            complete = done;
            if (done && !was && !killed)
            {
                playing = false;
                onComplete?.Invoke();
                if (autoKill && parent == null) DoKill(false);
            }
        }

        internal virtual void DoKill(bool andComplete)
        {
            if (killed) return;
            if (andComplete && loops >= 0) GoTo(FullDuration);
            if (killed) return;
            killed = true; playing = false;
            DOTween.Remove(this);
            onKill?.Invoke();
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(float duration) : base(duration, Ease.OutQuad) { }
    }

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly Action init;
        readonly Action<float> apply;
        internal TweenerCore(object target, float duration, Action init, Action<float> apply) : base(duration) { this.target = target; this.init = init; this.apply = apply; }
        internal override void Startup() => init();
        internal override void Render(float f, int n, int prev) => apply(f);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) { t.ease = ease; t.curve = null; } return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { if (t != null) t.curve = curve; return t; }
        /// <summary>
        /// DOTween's SetLoops has no effect once the tween has started; this stub sets loops and
        /// loopType at any time, so a later call changes a running tween.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { if (t != null) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; } return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.independent = isIndependentUpdate; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null && t.parent == null) t.DoKill(complete); }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null && !t.killed) t.playing = true; return t; }
        public static void PlayForward(this Tween t) => t.Play();
        public static bool IsPlaying(this Tween t) => t != null && !t.killed && t.playing;
        public static float Duration(this Tween t, bool includeLoops = true) => t == null ? 0 : includeLoops ? t.FullDuration : t.duration;
    }
}
