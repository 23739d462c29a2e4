/*
 * Contract for objects that react when hovering starts and ends.
 */
namespace Zaltanix.Zombies.Utils.Behaviours.Rooms
{
    public interface IHoverable
    {
        void OnHoverStart();
        void OnHoverEnds();
    }
}
