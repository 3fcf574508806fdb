// Stand-in for DOTween's Ease, LoopType and RotateMode, with the Penner easing curves the game uses.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, OutSine = 3, InOutSine, OutQuad = 6, OutExpo = 18, OutElastic = 24, OutBack = 27 }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, LocalAxisAdd = 3 }

    static class Eases
    {
        internal static float Evaluate(Ease e, AnimationCurve curve, float t)
        {
            if (curve != null) return curve.Evaluate(t);
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2;
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.OutBack: t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1;
                case Ease.OutElastic: return t <= 0 || t >= 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3)) + 1;
                default: return t * (2 - t); // OutQuad, DOTween's default ease; Unset falls back to it
            }
        }
    }
}
