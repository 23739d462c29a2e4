/*
 * Message-bus event for a change to a room's fighters, carrying the room and the list of fighter
 * characters.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Systems.Rooms.Events
{
    public class RoomFightersUpdatedEvent : IMessageBusEvent
    {
        public RoomFightersUpdatedEvent(RoomModel room, List<Character> fighters)
        {
            Room = room;
            // The caller's list is stored by reference, not copied, so later edits to that list
            // show through Fighters.
            Fighters = fighters;
        }

        public RoomModel Room { get; }
        public List<Character> Fighters { get; }
    }
}
