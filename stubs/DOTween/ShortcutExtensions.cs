// Stand-in for DOTween's ShortcutExtensions (Demigiant DOTween, not served here): Transform tweens, DOKill.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// These position shortcuts take no snapping argument, which DOTween offers as an optional
        /// last parameter.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = v, endValue, duration).SetTarget(target);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position.z, v =>
            {
                Vector3 p = target.position;
                p.z = v;
                target.position = p;
            }, endValue, duration).SetTarget(target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration).SetTarget(target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localPosition.x, v =>
            {
                Vector3 p = target.localPosition;
                p.x = v;
                target.localPosition = p;
            }, endValue, duration).SetTarget(target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).SetTarget(target);
        }

        // Euler angles move the short way round to the end rotation.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // There is no RotateMode argument, so only DOTween's default Fast mode is available.
            var tweener = (TweenerCore<Vector3>)DOTween.To(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
            tweener.adjustEnd = (start, end) => start + new Vector3(DeltaAngle(start.x, end.x), DeltaAngle(start.y, end.y), DeltaAngle(start.z, end.z));
            return tweener.SetTarget(target);
        }

        // Scales away from the start and back, swinging ten half-times with decreasing size; ends where it began.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration)
        {
            // Vibrato and elasticity are fixed here; DOTween takes them as optional arguments,
            // with defaults of 10 and 1.
            var tweener = new TweenerCore<Vector3>(() => target.localScale, v => target.localScale = v, punch, duration, (start, amount, t) =>
            {
                t = Mathf.Clamp01(t);
                return start + amount * ((float)Math.Sin(t * 10f * Math.PI) * (1f - t));
            });
            return DOTween.Add(tweener).SetTarget(target);
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.KillTarget(target, complete);

        private static float DeltaAngle(float from, float to)
        {
            float delta = Mathf.Repeat(to - from, 360f);
            return delta > 180f ? delta - 360f : delta;
        }
    }
}
