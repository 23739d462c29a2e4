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
        private readonly Func<T, T, T> _add;
        internal Func<T, T, T> adjustEnd;
        internal T startValue;
        internal T endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            _getter = getter;
            _setter = setter;
            _lerp = lerp;
            _add = add;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
        }

        internal override void Startup()
        {
            if (TargetDestroyed)
                return;
            try
            {
                startValue = _getter();
                if (isRelative)
                    endValue = _add(startValue, endValue);
                else if (adjustEnd != null)
                    endValue = adjustEnd(startValue, endValue);
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        internal override void Render(int loop, float time)
        {
            if (TargetDestroyed || !active)
                return;
            float normalized = duration > 0f ? Math.Min(1f, time / duration) : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                normalized = 1f - normalized;
            float progress = Eased(normalized);
            if (loopType == LoopType.Incremental)
                progress += loop;
            try
            {
                _setter(_lerp(startValue, endValue, progress));
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        internal override void RenderStart() => Render(0, 0f);

        private void Fail(Exception e)
        {
            Debug.LogException(e);
            KillInternal(false);
        }
    }
}
