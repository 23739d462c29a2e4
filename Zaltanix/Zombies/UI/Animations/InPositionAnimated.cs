/*
 * Adds no behaviour to PositionAnimated; it only carries the IInAnimated marker.
 */
using DG.Tweening;

namespace Zaltanix.Zombies.UI.Animations
{
    public class InPositionAnimated : PositionAnimated, IInAnimated
    {
    }
}
