/*
 * RoomModel.Factory builds this subtype for template type headquarters; it adds nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms
{
    public class Headquarters : RoomModel
    {
        public Headquarters(RoomStaticModel template, RoomDynamicModel data) : base(template, data)
        {
        }
    }
}
