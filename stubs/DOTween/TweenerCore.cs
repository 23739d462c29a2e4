// Part of the DOTween stand-in (Demigiant DOTween, not served here): a tweener of a T value, start + (end - start) * ease(elapsed / duration).
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly Func<T, T, float, T> _lerp;
        internal Func<T, T, T> adjustEnd;
        internal T startValue;
        internal T endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            _getter = getter;
            _setter = setter;
            _lerp = lerp;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
        }

        internal override void Startup()
        {
            // A destroyed target only skips the reads and writes here, so the tween still
            // completes and fires onComplete; DOTween's safe mode kills such a tween instead.
            if (TargetDestroyed)
                return;
            try
            {
                startValue = _getter();
                if (adjustEnd != null)
                    endValue = adjustEnd(startValue, endValue);
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        internal override void Render(float time)
        {
            if (TargetDestroyed || !active)
                return;
            float normalized = duration > 0f ? Math.Min(1f, time / duration) : 1f;
            try
            {
                _setter(_lerp(startValue, endValue, Eased(normalized)));
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        private void Fail(Exception e)
        {
            Debug.LogException(e);
            KillInternal();
        }
    }
}
