// Stand-in for DOTween's Sequence (Demigiant DOTween, not served here): a timeline that owns its tweens, intervals and callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<(float time, Tween tween, TweenCallback callback)> _entries = new List<(float, Tween, TweenCallback)>();
        private float _rendered = -1f;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        /// <summary>
        /// Entries are accepted even after the sequence has begun rendering; DOTween locks a
        /// started sequence and refuses further additions.
        /// </summary>
        internal void Add(float at, Tween tween)
        {
            if (tween == null || !tween.active || tween.sequenceParent != null || tween == this)
                return;
            tween.sequenceParent = this;
            Insert(at, tween, null);
            duration = Math.Max(duration, at + tween.duration);
        }

        internal void AddCallback(float at, TweenCallback callback)
        {
            if (callback == null)
                return;
            Insert(at, null, callback);
            duration = Math.Max(duration, at);
        }

        internal void AddInterval(float interval)
        {
            duration += Math.Max(0f, interval);
        }

        private void Insert(float time, Tween tween, TweenCallback callback)
        {
            int index = _entries.Count;
            while (index > 0 && _entries[index - 1].time > time)
                index--;
            _entries.Insert(index, (time, tween, callback));
        }

        // The sequence only moves forward: callbacks fire once passed, tweens are moved to their own time.
        internal override void Render(float time)
        {
            float t = duration > 0f ? Eased(Math.Min(1f, time / duration)) * duration : time;
            for (int i = 0; i < _entries.Count && active; i++)
            {
                (float start, Tween tween, TweenCallback callback) = _entries[i];
                if (callback != null)
                {
                    if (start > _rendered && start <= t)
                        Fire(callback);
                }
                else if (tween.active && !tween.complete && t >= start)
                {
                    tween.Goto(Math.Min(t - start, tween.duration));
                }
            }

            _rendered = t;
        }

        internal override void KillInternal()
        {
            if (!active)
                return;
            base.KillInternal();
            foreach ((float _, Tween tween, TweenCallback _) in _entries)
                tween?.KillInternal();
        }
    }
}
