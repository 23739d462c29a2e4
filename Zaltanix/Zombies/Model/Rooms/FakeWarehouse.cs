/*
 * RoomModel.Factory builds this subtype for template type fake_warehouse; it adds nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms
{
    public class FakeWarehouse : RoomModel
    {
        public FakeWarehouse(RoomStaticModel template, RoomDynamicModel data) : base(template, data)
        {
        }
    }
}
