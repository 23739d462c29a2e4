/*
 * Contract for objects that can be selected and deselected.
 */
namespace Zaltanix.Zombies.Utils.Behaviours.Rooms
{
    public interface ISelectable
    {
        void Select();
        void Deselect();
    }
}
