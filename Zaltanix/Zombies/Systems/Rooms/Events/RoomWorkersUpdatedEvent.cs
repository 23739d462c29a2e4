/*
 * Message-bus event for a change to a room's workers, carrying the room and the list of worker
 * characters.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Systems.Rooms.Events
{
    public class RoomWorkersUpdatedEvent : IMessageBusEvent
    {
        public RoomWorkersUpdatedEvent(RoomModel room, List<Character> workers)
        {
            Room = room;
            // The list is kept by reference, not copied, so later changes to the caller's list are
            // visible through Workers.
            Workers = workers;
        }

        public RoomModel Room { get; }
        public List<Character> Workers { get; }
    }
}
