/*
 * Message-bus event reporting a failed room operation, carrying the room, a string naming the
 * operation and an integer error code, all read-only after construction.
 */
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Systems.Rooms.Events
{
    public class RoomOperationFailedEvent : IMessageBusEvent
    {
        public RoomOperationFailedEvent(RoomModel room, string operation, int errorCode)
        {
            Room = room;
            Operation = operation;
            ErrorCode = errorCode;
        }

        public RoomModel Room { get; }
        public string Operation { get; }
        public int ErrorCode { get; }
    }
}
