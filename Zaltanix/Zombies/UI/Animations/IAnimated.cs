/*
 * Contract for UI parts that build and return their animation as a DOTween Sequence.
 */
using DG.Tweening;

namespace Zaltanix.Zombies.UI.Animations
{
    public interface IAnimated
    {
        Sequence Animation();
    }
}
