/*
 * Displays a room only when its model is a MachineGunRoom; other models skip the base display.
 */
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Views.Rooms
{
    public class MachineGunRoomView : RoomView
    {
        protected override void Show(RoomModel model)
        {
            if (!(model is MachineGunRoom))
            {
                return;
            }

            base.Show(model);
        }
    }
}
