// Stand-in for DOTween's shortcut extensions (ShortcutExtensions, DOTweenModuleUI) and its value plugins:
// each shortcut tweens one value of its target from the value found when the tween starts.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// These option structs are empty here, while DOTween's hold settings such as snapping, axis
    /// constraint and alphaOnly; this stub keeps those settings in the closures that TweenPlugins
    /// and the shortcuts build.
    /// </summary>
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
}

namespace DG.Tweening.Plugins
{
    static class TweenPlugins
    {
        internal static TweenerCore<float, float, FloatOptions> Float(object target, DOGetter<float> g, DOSetter<float> s, float end, float d)
        {
            float a = 0;
            return new TweenerCore<float, float, FloatOptions>(target, d, () => a = g(), f => s(a + (end - a) * f));
        }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> V3(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d, bool snap)
        {
            Vector3 a = default;
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, d, () => a = g(), f => s(Snap(a + (end - a) * f, snap)));
        }

        // Tweens only y; x and z follow the current value (DOTween's axis constraint).
        internal static TweenerCore<Vector3, Vector3, VectorOptions> Y(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, float end, float d, bool snap)
        {
            float a = 0;
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, d, () => a = g().y, f => { var v = g(); v.y = a + (end - a) * f; s(Snap(v, snap)); });
        }

        internal static TweenerCore<Color, Color, ColorOptions> Col(object target, DOGetter<Color> g, DOSetter<Color> s, Color end, float d, bool alphaOnly)
        {
            Color a = default;
            return new TweenerCore<Color, Color, ColorOptions>(target, d, () => a = g(), f =>
            {
                var c = a + (end - a) * f;
                if (alphaOnly) { var now = g(); now.a = c.a; c = now; }
                s(c);
            });
        }

        internal static Vector3 Snap(Vector3 v, bool snap) => snap ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
    }
}

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            TweenPlugins.V3(target, () => target.position, x => target.position = x, endValue, duration, snapping);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            TweenPlugins.Y(target, () => target.position, x => target.position = x, endValue, duration, snapping);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            TweenPlugins.V3(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, snapping);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            TweenPlugins.Y(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, snapping);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            TweenPlugins.V3(target, () => target.localScale, x => target.localScale = x, endValue, duration, false);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        // Fast: the shortest way on each Euler axis to the end rotation. LocalAxisAdd: turns by endValue about
        // the local axes, step by step, so that it adds to other rotations running on the same transform.
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 a = default, change = default, done = default;
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration, () =>
            {
                a = target.eulerAngles;
                change = new Vector3(Wrap(endValue.x - a.x), Wrap(endValue.y - a.y), Wrap(endValue.z - a.z));
            }, f =>
            {
                if (mode == RotateMode.Fast) { target.rotation = Quaternion.Euler(a + change * f); return; }
                var now = endValue * f;
                target.rotation = target.rotation * Quaternion.Euler(now - done);
                done = now;
            });
        }

        static float Wrap(float d) { d %= 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }

        // Moves localPosition through vibrato points a second, in random directions that turn back by up to
        // randomness degrees, shrinking to nothing when fadeOut, and ends where it started.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 a = default;
            Vector3[] pts = null;
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                a = target.localPosition;
                int n = Math.Max(2, (int)(vibrato * duration));
                pts = new Vector3[n + 1];
                var dir = Rnd().normalized;
                for (int i = 1; i < n; i++)
                {
                    dir = (-dir + Rnd() * (randomness / 90f)).normalized;
                    pts[i] = dir * (strength * (fadeOut ? 1 - (i - 1f) / (n - 1) : 1));
                }
            }, f =>
            {
                float x = f * (pts.Length - 1);
                int i = Math.Min((int)x, pts.Length - 2);
                target.localPosition = TweenPlugins.Snap(a + pts[i] + (pts[i + 1] - pts[i]) * (x - i), snapping);
            }).SetEase(Ease.Linear);
        }

        static Vector3 Rnd() => new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration) =>
            TweenPlugins.Col(target, () => target.color, x => target.color = x, endValue, duration, false);
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Light target, Color endValue, float duration) =>
            TweenPlugins.Col(target, () => target.color, x => target.color = x, endValue, duration, false);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration) =>
            TweenPlugins.Col(target, () => target.color, x => target.color = x, endValue, duration, false);
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration) =>
            TweenPlugins.Col(target, () => target.color, x => target.color = x, new Color(0, 0, 0, endValue), duration, true);
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration) =>
            TweenPlugins.Float(target, () => target.alpha, x => target.alpha = x, endValue, duration);
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 a = default;
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, duration, () => a = target.sizeDelta, f =>
            {
                var v = a + (endValue - a) * f;
                target.sizeDelta = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
            });
        }
    }
}
