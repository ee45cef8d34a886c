// Stand-in for the DOTween tween plug-in: tweens advance with the frames and then complete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    /// <summary>
    /// Only three of DOTween's eases exist here.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutBack }

    public class Tweener
    {
        internal Action<float> apply;
        internal Action begin;
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;
        bool begun, killed;

        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public void Kill() => killed = true;

        /// <summary>Advances the tween; false once it has completed.</summary>
        internal bool Step(float dt)
        {
            if (killed || (!(target is null) && target == null)) return false;
            elapsed += dt;
            if (elapsed < delay) return true;
            if (!begun) { begun = true; begin?.Invoke(); }
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(Eased(t));
            onUpdate?.Invoke();
            if (t < 1) return true;
            onComplete?.Invoke();
            return false;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                default: return t * (2 - t);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(new Tweener { begin = () => from = getter(), apply = t => setter(from + (endValue - from) * t), duration = duration });
        }

        internal static Tweener Add(Tweener tween)
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Tick(float dt)
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                bool running;
                try { running = tween.Step(dt); }
                catch (Exception e) { Debug.LogException(e); running = false; }
                if (!running) tweens.Remove(tween);
            }
        }

        internal static void Clear() => tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener
            {
                target = target, duration = duration,
                begin = () => from = target.localScale,
                apply = t => target.localScale = Vector3.Lerp(from, Vector3.one * endValue, t)
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color from = default;
            return DOTween.Add(new Tweener
            {
                target = target, duration = duration,
                begin = () => from = target.color,
                apply = t => target.color = Color.Lerp(from, endValue, t)
            });
        }
    }
}
