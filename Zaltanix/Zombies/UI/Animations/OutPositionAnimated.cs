/*
 * Adds no behaviour to PositionAnimated; it only carries the IOutAnimated marker.
 */
using DG.Tweening;

namespace Zaltanix.Zombies.UI.Animations
{
    public class OutPositionAnimated : PositionAnimated, IOutAnimated
    {
    }
}
