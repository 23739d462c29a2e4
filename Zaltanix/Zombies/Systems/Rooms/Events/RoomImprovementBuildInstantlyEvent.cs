/*
 * Message-bus event for an improvement built instantly in a room, carrying the room, the
 * improvement and a level, all set once in the constructor and never checked for null here.
 */
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Systems.Rooms.Events
{
    public class RoomImprovementBuildInstantlyEvent : IMessageBusEvent
    {
        public RoomImprovementBuildInstantlyEvent(RoomModel room, RoomImprovement improvement, int level)
        {
            Room = room;
            Improvement = improvement;
            Level = level;
        }

        public RoomModel Room { get; }
        public RoomImprovement Improvement { get; }
        public int Level { get; }
    }
}
