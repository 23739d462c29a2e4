// Stand-in for DOTween's Tween (Demigiant DOTween, not served here): settings, callbacks, play state, loops and timeline position.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal const float Epsilon = 0.0001f;

        public object id;
        public object target;
        public float timeScale = 1f;
        public TweenCallback onStart;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;

        internal Ease ease = Ease.Unset;
        internal AnimationCurve easeCurve;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal float delay;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal bool isRelative;
        internal Sequence sequenceParent;

        internal bool active = true;
        internal bool playing = true;
        internal bool complete;
        internal bool startedUp;
        internal float delayElapsed;
        internal float position;
        internal int completedLoops;
        internal float duration;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        internal abstract void Startup();

        internal abstract void Render(int loop, float time);

        internal abstract void RenderStart();

        internal virtual void BeginLoop(int loop)
        {
        }

        internal float Eased(float normalized) => EaseFunctions.Evaluate(ease, easeCurve, normalized);

        // Moves a top-level tween by the frame's delta time, waiting out its delay first.
        internal void Advance(float deltaTime)
        {
            deltaTime *= timeScale;
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                    return;
                deltaTime = delayElapsed - delay;
                delayElapsed = delay;
            }

            Goto(position + deltaTime);
        }

        // Puts the tween at a position of its timeline (delay excluded), firing the callbacks it passes going forward.
        internal void Goto(float to)
        {
            if (!active)
                return;
            if (!startedUp)
            {
                startedUp = true;
                Startup();
                Fire(onStart);
                if (!active)
                    return;
            }

            if (loops < 0 && duration <= 0f)
                loops = 1;
            float full = FullDuration;
            if (to >= full - Epsilon)
                to = full;
            if (to < 0f)
                to = 0f;
            bool done = to >= full;
            int loop = done ? loops - 1 : duration > 0f ? Math.Min((int)(to / duration), loops < 0 ? int.MaxValue : loops - 1) : 0;
            float local = done ? duration : Math.Max(0f, to - loop * duration);

            if (to < position)
            {
                complete = false;
                completedLoops = loop;
                position = to;
                Render(loop, local);
                return;
            }

            while (completedLoops < loop)
            {
                Render(completedLoops, duration);
                completedLoops++;
                Fire(onStepComplete);
                if (!active)
                    return;
                BeginLoop(completedLoops);
            }

            Render(loop, local);
            position = to;
            if (!active)
                return;
            Fire(onUpdate);
            if (!done || complete || !active)
                return;
            completedLoops = loops;
            complete = true;
            playing = false;
            Fire(onStepComplete);
            Fire(onComplete);
            if (autoKill && sequenceParent == null)
                KillInternal(true);
        }

        internal void RewindTimeline()
        {
            if (startedUp)
                RenderStart();
            position = 0f;
            completedLoops = 0;
            complete = false;
        }

        internal void DoComplete()
        {
            if (!active || complete)
                return;
            delayElapsed = delay;
            if (loops < 0)
                loops = completedLoops + 1;
            Goto(FullDuration);
        }

        internal virtual void KillInternal(bool fireOnKill)
        {
            if (!active)
                return;
            active = false;
            playing = false;
            if (fireOnKill)
                Fire(onKill);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
