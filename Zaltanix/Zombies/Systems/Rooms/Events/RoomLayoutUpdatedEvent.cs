/*
 * Message-bus event signalling a change to a room's layout; it carries only the room, fixed at
 * construction.
 */
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Systems.Rooms.Events
{
    public class RoomLayoutUpdatedEvent : IMessageBusEvent
    {
        public RoomLayoutUpdatedEvent(RoomModel room)
        {
            Room = room;
        }

        public RoomModel Room { get; }
    }
}
