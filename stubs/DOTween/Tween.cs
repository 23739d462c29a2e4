// Stand-in for DOTween's Tween (Demigiant DOTween, not served here): settings, completion callback, play state and timeline position.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal const float Epsilon = 0.0001f;

        public object target;
        /// <summary>
        /// DOTween's Tween also carries an id, loops, a delay and onKill, onUpdate and onPlay
        /// callbacks; this one keeps only a target and onComplete.
        /// </summary>
        public TweenCallback onComplete;

        internal Ease ease;
        internal AnimationCurve easeCurve;
        internal Sequence sequenceParent;

        internal bool active = true;
        internal bool complete;
        internal bool startedUp;
        internal float position;
        internal float duration;

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        internal virtual void Startup()
        {
        }

        internal abstract void Render(float time);

        internal float Eased(float normalized) => EaseFunctions.Evaluate(ease, easeCurve, normalized);

        // Puts the tween at a later position of its timeline, completing it at the end.
        internal void Goto(float to)
        {
            if (!active)
                return;
            if (!startedUp)
            {
                startedUp = true;
                Startup();
                if (!active)
                    return;
            }

            if (to >= duration - Epsilon)
                to = duration;
            Render(to);
            position = to;
            if (!active || to < duration || complete)
                return;
            complete = true;
            Fire(onComplete);
            if (sequenceParent == null)
                KillInternal();
        }

        internal void DoComplete()
        {
            if (!active || complete)
                return;
            Goto(duration);
        }

        internal virtual void KillInternal()
        {
            active = false;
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
