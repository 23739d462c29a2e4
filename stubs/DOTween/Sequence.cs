// Stand-in for DOTween's Sequence (Demigiant DOTween, not served here): a timeline that owns its tweens, intervals and callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<(float time, Tween tween, TweenCallback callback)> _entries = new List<(float, Tween, TweenCallback)>();
        private float _lastInsert;
        private float _rendered = -1f;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Add(float at, Tween tween)
        {
            if (tween == null || !tween.active || tween.sequenceParent != null || tween == this)
                return;
            tween.sequenceParent = this;
            if (tween.loops < 0)
                tween.loops = 1;
            float start = at + tween.delay;
            tween.delay = 0f;
            tween.delayElapsed = 0f;
            Insert(start, tween, null);
            duration = Math.Max(duration, start + tween.FullDuration);
            _lastInsert = at;
        }

        internal void AddCallback(float at, TweenCallback callback)
        {
            if (callback == null)
                return;
            Insert(at, null, callback);
            duration = Math.Max(duration, at);
            _lastInsert = at;
        }

        internal void AddInterval(float interval)
        {
            _lastInsert = duration;
            duration += Math.Max(0f, interval);
        }

        internal void PrependInterval(float interval)
        {
            interval = Math.Max(0f, interval);
            for (int i = 0; i < _entries.Count; i++)
                _entries[i] = (_entries[i].time + interval, _entries[i].tween, _entries[i].callback);
            duration += interval;
            _lastInsert = 0f;
        }

        internal float LastInsert => _lastInsert;

        private void Insert(float time, Tween tween, TweenCallback callback)
        {
            int index = _entries.Count;
            while (index > 0 && _entries[index - 1].time > time)
                index--;
            _entries.Insert(index, (time, tween, callback));
        }

        internal override void Startup()
        {
        }

        internal override void Render(int loop, float time)
        {
            float t = loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - time : time;
            if (duration > 0f)
                t = Eased(Math.Min(1f, t / duration)) * duration;
            if (t >= _rendered)
            {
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
                        tween.Goto(Math.Min(t - start, tween.FullDuration));
                    }
                }
            }
            else
            {
                for (int i = _entries.Count - 1; i >= 0 && active; i--)
                {
                    (float start, Tween tween, TweenCallback callback) = _entries[i];
                    if (callback != null)
                    {
                        if (start >= t && start < _rendered)
                            Fire(callback);
                    }
                    else if (tween.active && tween.startedUp)
                    {
                        float at = Math.Max(0f, Math.Min(t - start, tween.FullDuration));
                        if (at < tween.position)
                            tween.Goto(at);
                    }
                }
            }

            _rendered = t;
        }

        internal override void RenderStart() => RewindEntries();

        internal override void BeginLoop(int loop)
        {
            if (loopType != LoopType.Yoyo)
                RewindEntries();
        }

        private void RewindEntries()
        {
            for (int i = _entries.Count - 1; i >= 0; i--)
            {
                Tween tween = _entries[i].tween;
                if (tween != null && tween.active)
                    tween.RewindTimeline();
            }

            _rendered = -1f;
        }

        internal override void KillInternal(bool fireOnKill)
        {
            if (!active)
                return;
            base.KillInternal(fireOnKill);
            foreach ((float _, Tween tween, TweenCallback _) in _entries)
                tween?.KillInternal(false);
        }
    }
}
