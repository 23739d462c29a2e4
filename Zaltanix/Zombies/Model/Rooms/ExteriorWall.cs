/*
 * RoomModel.Factory builds this subtype for template type exterior_wall; it adds nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms
{
    public class ExteriorWall : RoomModel
    {
        public ExteriorWall(RoomStaticModel template, RoomDynamicModel data) : base(template, data)
        {
        }
    }
}
