/*
 * RoomModel.Factory builds this subtype for template type machinegun_room; it adds nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms
{
    public class MachineGunRoom : RoomModel
    {
        public MachineGunRoom(RoomStaticModel template, RoomDynamicModel data) : base(template, data)
        {
        }
    }
}
