/*
 * RoomModel.Factory builds this subtype for template type junkyard; it adds nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms
{
    public class Junkyard : RoomModel
    {
        public Junkyard(RoomStaticModel template, RoomDynamicModel data) : base(template, data)
        {
        }
    }
}
