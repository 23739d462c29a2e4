/*
 * Message-bus event for an instant room build, carrying the room and a level, both set once in the
 * constructor and read-only afterwards.
 */
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Systems.Rooms.Events
{
    public class RoomBuildInstantlyEvent : IMessageBusEvent
    {
        public RoomBuildInstantlyEvent(RoomModel room, int level)
        {
            Room = room;
            Level = level;
        }

        public RoomModel Room { get; }
        public int Level { get; }
    }
}
