// Stand-in for DOTween (Demigiant DOTween, not served here): makes tweens and sequences, plays them each frame, kills them by target.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween, whose ManualUpdate moves only tweens set to UpdateType.Manual, ManualUpdate
    /// here advances every active tween that is not inside a sequence.
    /// </summary>
    public static class DOTween
    {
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
                // Unlike DOTween, which sets an int tween once per update, the setter here gets
                // every integer on the way: once a value is set, a jump from 2 to 5 sets 3, 4,
                // then 5.
                while (last != value)
                {
                    last = last == null ? value : last + System.Math.Sign(value - last.Value);
                    setter(last.Value);
                }
            };
            return Add(new TweenerCore<int>(getter, everyValue, endValue, duration, (a, b, t) => (int)System.Math.Round(a + (b - a) * (double)t)));
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color>(getter, setter, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
        }

        public static void ManualUpdate(float deltaTime)
        {
            foreach (Tween t in Tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null)
                    continue;
                if (t.TargetDestroyed)
                {
                    t.KillInternal();
                    continue;
                }

                t.Goto(t.position + deltaTime);
            }

            Tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        public static void Clear()
        {
            foreach (Tween t in Tweens)
            {
                if (t.sequenceParent == null)
                    t.KillInternal();
            }

            Tweens.Clear();
        }

        internal static int KillTarget(object target, bool complete)
        {
            if (target == null)
                return 0;
            List<Tween> found = Tweens.FindAll(t => t.active && t.sequenceParent == null && ReferenceEquals(t.target, target));
            foreach (Tween t in found)
                t.Kill(complete);
            return found.Count;
        }

        internal static Tweener Add(Tweener tweener)
        {
            Tweens.Add(tweener);
            return tweener;
        }
    }
}
