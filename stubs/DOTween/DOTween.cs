// Stand-in for DOTween (DG.Tweening tween library): linear tweens advanced on the engine clock (eases ignored).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease { Linear, OutBounce }

    public class Tween
    {
        internal float duration, elapsed;
        internal Func<float, bool> apply;
        internal TweenCallback onUpdate;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Host.OnFrame += Update;
            Host.OnReset += tweens.Clear;
        }

        internal static Tweener Add(float duration, Func<float, bool> apply)
        {
            Tweener t = new Tweener { duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Add(duration, k => { setter(start + (endValue - start) * k); return true; });
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.elapsed += Time.deltaTime;
                float k = t.duration > 0 ? Math.Min(1f, t.elapsed / t.duration) : 1f;
                bool alive = t.apply(k);
                if (alive && t.onUpdate != null) t.onUpdate();
                if (!alive || k >= 1f) tweens.Remove(t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return DOTween.Add(duration, k =>
            {
                if (target == null) return false;
                target.localPosition = start + (endValue - start) * k;
                return true;
            });
        }
    }
}
