/*
 * Pairs a RoomModel with a focused flag; the constructor sets both public fields.
 */
namespace Zaltanix.Zombies.Model.Rooms
{
    public class RoomEditor
    {
        public RoomModel room;
        public bool focused;

        public RoomEditor(RoomModel room, bool focused)
        {
            this.room = room;
            this.focused = focused;
        }
    }
}
