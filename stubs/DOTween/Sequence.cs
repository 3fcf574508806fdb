// Stand-in for DOTween's Sequence: a time line of nested tweens and intervals, played as one tween.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        readonly List<(float at, float end, Tween t)> items = new List<(float, float, Tween)>();
        float last = -1;

        internal Sequence() : base(0, Ease.Linear) { }

        /// <summary>
        /// DOTween ignores Append once the Sequence has started playing; this stub has no such
        /// check, so a later Append still adds to the time line.
        /// </summary>
        public Sequence Append(Tween t)
        {
            if (t == null || t.parent != null || t.killed) return this;
            DOTween.Remove(t);
            t.parent = this;
            if (t.loops < 0) t.loops = 1;
            float at = duration + t.delay, end = at + t.FullDuration;
            items.Add((at, end, t));
            duration = Math.Max(duration, end);
            return this;
        }

        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        internal override void Startup() { }

        internal override void Render(float f, int n, int prev)
        {
            if (n != prev)
            {
                Timeline(loopType == LoopType.Yoyo && prev % 2 == 1 ? 0 : duration);
                if (loopType == LoopType.Restart) { Timeline(0); last = -1; }
            }
            Timeline(Math.Max(0, Math.Min(f * duration, duration)));
        }

        // Brings the nested tweens that the move from the last time to T passes over to T.
        void Timeline(float T)
        {
            float p = last;
            last = T;
            if (T > p)
                for (int i = 0; i < items.Count && !killed; i++)
                {
                    var (a, e, t) = items[i];
                    if (T >= a && p < e) t.GoTo(Math.Min(T, e) - a);
                }
            else if (T < p)
                for (int i = items.Count - 1; i >= 0 && !killed; i--)
                {
                    var (a, e, t) = items[i];
                    if (T < e && p > a) t.GoTo(Math.Max(T, a) - a);
                }
        }

        internal override void DoKill(bool andComplete)
        {
            base.DoKill(andComplete);
            foreach (var i in items) i.t.killed = true;
        }
    }
}
