// Stand-in for DOTween's Ease (Demigiant DOTween, not served here): easing types, with DOTween's values so serialized ones keep their meaning.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear = 1,
        InSine = 2,
        OutQuad = 6,
        OutBack = 27
    }
}
