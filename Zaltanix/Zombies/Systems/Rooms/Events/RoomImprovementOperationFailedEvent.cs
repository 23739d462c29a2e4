/*
 * Message-bus event reporting a failed improvement operation, carrying the room, the improvement
 * involved and an integer error code, all fixed at construction and not validated here.
 */
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Systems.Rooms.Events
{
    public class RoomImprovementOperationFailedEvent : IMessageBusEvent
    {
        public RoomImprovementOperationFailedEvent(RoomModel room, RoomImprovement improvement, int errorCode)
        {
            Room = room;
            Improvement = improvement;
            ErrorCode = errorCode;
        }

        public RoomModel Room { get; }
        public RoomImprovement Improvement { get; }
        public int ErrorCode { get; }
    }
}
