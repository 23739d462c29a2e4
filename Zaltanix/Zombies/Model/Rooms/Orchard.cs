/*
 * RoomModel.Factory builds this subtype for template type orchard; it adds nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms
{
    public class Orchard : RoomModel
    {
        public Orchard(RoomStaticModel template, RoomDynamicModel data) : base(template, data)
        {
        }
    }
}
