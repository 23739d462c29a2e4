// Stand-in for DOTween (Demigiant DOTween, not served here): makes tweens and sequences, plays them each frame, kills them by target or id.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        private static readonly List<Tween> Tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            var sequence = new DG.Tweening.Sequence();
            Tweens.Add(sequence);
            return sequence;
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int? last = null;
            DOSetter<int> everyValue = value =>
            {
                while (last != value)
                {
                    last = last == null ? value : last + System.Math.Sign(value - last.Value);
                    setter(last.Value);
                }
            };
            return Add(new TweenerCore<int>(getter, everyValue, endValue, duration,
                (a, b, t) => (int)System.Math.Round(a + (b - a) * (double)t), (a, b) => a + b));
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color>(getter, setter, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
                (a, b) => a + b));
        }

        public static int Kill(object targetOrId, bool complete = false) => targetOrId == null ? 0 : KillEach(Live(targetOrId, true), complete);

        public static int KillAll(bool complete = false) => KillEach(Live(null, false), complete);

        public static int Complete(object targetOrId)
        {
            List<Tween> found = targetOrId == null ? new List<Tween>() : Live(targetOrId, true);
            foreach (Tween t in found)
                t.DoComplete();
            return found.Count;
        }

        public static bool IsTweening(object targetOrId) => targetOrId != null && Live(targetOrId, true).Exists(t => t.playing);

        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in Tweens.ToArray())
            {
                if (!t.active || !t.playing || t.sequenceParent != null)
                    continue;
                if (t.TargetDestroyed)
                {
                    t.KillInternal(false);
                    continue;
                }

                t.Advance(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
            }

            Tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        public static int Clear(bool destroy = false)
        {
            int count = 0;
            foreach (Tween t in Tweens)
            {
                if (t.active && t.sequenceParent == null)
                {
                    t.KillInternal(false);
                    count++;
                }
            }

            Tweens.Clear();
            return count;
        }

        internal static int KillTarget(object target, bool complete) => target == null ? 0 : KillEach(Live(target, false), complete);

        internal static Tweener Add(Tweener tweener)
        {
            Tweens.Add(tweener);
            return tweener;
        }

        private static int KillEach(List<Tween> tweens, bool complete)
        {
            foreach (Tween t in tweens)
                t.Kill(complete);
            return tweens.Count;
        }

        // The live top-level tweens; with a key, those whose target is it (or whose id equals it, if matchId).
        private static List<Tween> Live(object key, bool matchId)
        {
            var found = new List<Tween>();
            foreach (Tween t in Tweens)
            {
                if (!t.active || t.sequenceParent != null)
                    continue;
                if (key == null || ReferenceEquals(t.target, key) || (matchId && t.id != null && t.id.Equals(key)))
                    found.Add(t);
            }

            return found;
        }
    }
}
