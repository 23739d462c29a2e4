/*
 * Message bus event carrying a room, a level and a remaining time, all set at construction and
 * read-only.
 */
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Systems.Rooms.Events
{
    public class RoomBuildFinishInstantlyEvent : IMessageBusEvent
    {
        public RoomBuildFinishInstantlyEvent(RoomModel room, int level, int remainingTime)
        {
            Room = room;
            Level = level;
            RemainingTime = remainingTime;
        }

        public RoomModel Room { get; }
        public int Level { get; }
        public int RemainingTime { get; }
    }
}
