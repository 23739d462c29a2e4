// Stand-in for DOTween's Tweener (Demigiant DOTween, not served here): a tween of one value, returned by DOTween.To and the shortcuts.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            ease = Ease.OutQuad;
        }
    }
}
