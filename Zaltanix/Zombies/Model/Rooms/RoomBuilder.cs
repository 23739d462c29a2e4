/*
 * Holds a single public RoomModel reference in its room field.
 */
namespace Zaltanix.Zombies.Model.Rooms
{
    public class RoomBuilder
    {
        public RoomModel room;
    }
}
