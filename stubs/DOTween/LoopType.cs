// Stand-in for DOTween's LoopType (Demigiant DOTween, not served here): how a looping tween starts its next loop.
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }
}
