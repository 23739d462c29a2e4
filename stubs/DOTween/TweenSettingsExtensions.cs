// Stand-in for DOTween's TweenSettingsExtensions (Demigiant DOTween, not served here): sequence building and chained settings.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only these builders and settings exist; DOTween also has Join, Insert, Prepend, SetDelay,
    /// SetLoops and OnKill, which are absent here.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (Usable(s))
                s.Add(s.duration, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (Usable(s))
                s.AddInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (Usable(s))
                s.AddCallback(s.duration, callback);
            return s;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (Usable(t))
            {
                t.ease = ease;
                t.easeCurve = null;
            }

            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (Usable(t))
                t.easeCurve = animCurve;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (Usable(t))
                t.target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Usable(t))
                t.onComplete = action;
            return t;
        }

        private static bool Usable(Tween t) => t != null && t.active;
    }
}
