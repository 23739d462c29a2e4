// Stand-in for DOTween's TweenExtensions (Demigiant DOTween, not served here): play, pause, restart, complete, kill, state queries.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (Controllable(t) && !t.complete)
                t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (Controllable(t))
                t.playing = false;
            return t;
        }

        public static void TogglePause(this Tween t)
        {
            if (Controllable(t) && !t.complete)
                t.playing = !t.playing;
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (!Controllable(t))
                return;
            t.RewindTimeline();
            if (includeDelay)
                t.delayElapsed = 0f;
            t.playing = true;
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (!Controllable(t))
                return;
            t.RewindTimeline();
            if (includeDelay)
                t.delayElapsed = 0f;
            t.playing = false;
        }

        public static void Complete(this Tween t)
        {
            if (Controllable(t))
                t.DoComplete();
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Controllable(t))
                return;
            if (complete)
                t.DoComplete();
            t.KillInternal(true);
        }

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing && !t.complete;

        public static bool IsComplete(this Tween t) => t != null && t.active && t.complete;

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
                return 0f;
            return includeLoops ? t.FullDuration : t.duration;
        }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
                return 0f;
            if (includeLoops)
                return t.position;
            return t.complete ? t.duration : t.position - t.completedLoops * t.duration;
        }

        public static int CompletedLoops(this Tween t) => t != null && t.active ? t.completedLoops : 0;

        // Tweens owned by a sequence are controlled through the sequence, as in DOTween.
        private static bool Controllable(Tween t) => t != null && t.active && t.sequenceParent == null;
    }
}
