/*
 * RoomModel.Factory builds this subtype for template type flame_room; it adds nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms
{
    public class FlameRoom : RoomModel
    {
        public FlameRoom(RoomStaticModel template, RoomDynamicModel data) : base(template, data)
        {
        }
    }
}
