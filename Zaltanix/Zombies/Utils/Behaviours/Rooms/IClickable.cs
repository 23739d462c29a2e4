/*
 * Contract for objects that react to a click.
 */
namespace Zaltanix.Zombies.Utils.Behaviours.Rooms
{
    public interface IClickable
    {
        void OnClick();
    }
}
