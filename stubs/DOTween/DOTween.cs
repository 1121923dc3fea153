// Stand-in for DOTween (DG.Tweening tween library): linear tweens advanced on the engine clock (eases ignored).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutBounce }

    public class Tween
    {
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Action onUpdate;
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Host.OnFrame += Update;
            Host.OnReset += tweens.Clear;
        }

        internal static Tween Add(float duration, Action<float> apply)
        {
            Tween t = new Tween { duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Add(duration, k => setter(start + (endValue - start) * k));
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.elapsed += Time.deltaTime;
                // Progress here is linear, whereas DOTween applies its default OutQuad ease unless
                // another ease is set.
                float k = Math.Min(1f, t.elapsed / t.duration);
                t.apply(k);
                t.onUpdate?.Invoke();
                if (k >= 1f) tweens.Remove(t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tween SetEase(this Tween t, Ease ease)
        {
            // The ease is ignored, so every tween in this stub stays linear.
            return t;
        }

        public static Tween OnUpdate(this Tween t, Action action)
        {
            t.onUpdate = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return DOTween.Add(duration, k => target.localPosition = start + (endValue - start) * k);
        }
    }
}
