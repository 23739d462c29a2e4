// Stand-in for DOTween's ShortcutExtensions (Demigiant DOTween, not served here): Transform and Material tweens, DOKill.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.position, v => target.position = Snap(v, snapping), endValue, duration).SetTarget(target);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return MoveAxis(target, false, 0, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return MoveAxis(target, false, 1, endValue, duration, snapping);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return MoveAxis(target, false, 2, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration).SetTarget(target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return MoveAxis(target, true, 0, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return MoveAxis(target, true, 1, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return MoveAxis(target, true, 2, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).SetTarget(target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotation(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, target);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotation(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, target);
        }

        // Scales away from the start and back, swinging vibrato half-times with decreasing size; ends where it began.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            float swings = Math.Max(1, vibrato);
            float back = Mathf.Clamp01(elasticity);
            var tweener = new TweenerCore<Vector3>(() => target.localScale, v => target.localScale = v, punch, duration, (start, amount, t) =>
            {
                t = Mathf.Clamp01(t);
                float wave = (float)Math.Sin(t * swings * Math.PI) * (1f - t);
                return start + amount * (wave < 0f ? wave * back : wave);
            }, (a, b) => b);
            return DOTween.Add(tweener).SetTarget(target);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return DOTween.To(() => target.GetColor(property), c => target.SetColor(property, c), endValue, duration).SetTarget(target);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration).SetTarget(target);
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.KillTarget(target, complete);

        public static int DOKill(this Material target, bool complete = false) => DOTween.KillTarget(target, complete);

        internal static Color WithAlpha(Color c, float alpha)
        {
            c.a = alpha;
            return c;
        }

        // Euler angles move the short way round to the end rotation, unless the tween is relative.
        private static Tweener Rotation(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, object target)
        {
            var tweener = (TweenerCore<Vector3>)DOTween.To(getter, setter, endValue, duration);
            tweener.adjustEnd = (start, end) => start + new Vector3(DeltaAngle(start.x, end.x), DeltaAngle(start.y, end.y), DeltaAngle(start.z, end.z));
            return tweener.SetTarget(target);
        }

        private static float DeltaAngle(float from, float to)
        {
            float delta = Mathf.Repeat(to - from, 360f);
            return delta > 180f ? delta - 360f : delta;
        }

        private static Tweener MoveAxis(Transform target, bool local, int axis, float endValue, float duration, bool snapping)
        {
            DOGetter<float> getter = () =>
            {
                Vector3 p = local ? target.localPosition : target.position;
                return axis == 0 ? p.x : axis == 1 ? p.y : p.z;
            };
            DOSetter<float> setter = v =>
            {
                Vector3 p = With(local ? target.localPosition : target.position, axis, snapping ? Mathf.Round(v) : v);
                if (local)
                    target.localPosition = p;
                else
                    target.position = p;
            };
            return DOTween.To(getter, setter, endValue, duration).SetTarget(target);
        }

        private static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;

        private static Vector3 With(Vector3 v, int axis, float value)
        {
            if (axis == 0)
                v.x = value;
            else if (axis == 1)
                v.y = value;
            else
                v.z = value;
            return v;
        }
    }
}
