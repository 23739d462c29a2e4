// Stand-in for DOTween's TweenExtensions (Demigiant DOTween, not served here): play and kill.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Tweens play from their creation; a completed or killed one stays so.
        public static T Play<T>(this T t) where T : Tween => t;

        public static void Kill(this Tween t, bool complete = false)
        {
            // Tweens owned by a sequence are controlled through the sequence, as in DOTween.
            if (t == null || !t.active || t.sequenceParent != null)
                return;
            if (complete)
                t.DoComplete();
            t.KillInternal();
        }
    }
}
