// Stand-in for DOTween's static DOTween and DOVirtual classes. Tweens run in the Update of a hidden
// "[DOTween]" object (DontDestroyOnLoad), from the frame after their creation; a tween whose target was
// destroyed, or that throws, is killed with a warning instead of stopping the frame (DOTween's safe mode).
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                if ((object)driver != null) Clear(); // the host reset the player: a fresh DOTween
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            t.frame = Time.frameCount;
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || !t.playing || t.frame == Time.frameCount) continue;
                try
                {
                    if (t.target is UnityEngine.Object o && o == null) t.DoKill(false);
                    else t.Tick(t.independent ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e);
                    t.DoKill(false);
                }
            }
        }

        public static Sequence Sequence() => new Sequence();

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) => TweenPlugins.Float(null, getter, setter, endValue, duration);

        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (!t.killed && (t.target == targetOrId || Equals(t.id, targetOrId))) { t.DoKill(complete); n++; }
            return n;
        }

        public static void Clear(bool destroy = false)
        {
            foreach (var t in tweens) t.killed = true;
            tweens.Clear();
            if (!destroy || driver == null) return;
            UnityEngine.Object.Destroy(driver.gameObject);
            driver = null;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence().AppendInterval(delay);
            s.onStepComplete = callback;
            s.independent = ignoreTimeScale;
            return s;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// Every tween here advances in this one Update; DOTween also offers late, fixed and manual
        /// update types, which this stub lacks.
        /// </summary>
        void Update() => DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
    }
}
