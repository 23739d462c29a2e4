/*
 * Message-bus event for resources collected from a room, carrying the room, a resource id string
 * and an integer quantity, all fixed when constructed.
 */
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Systems.Rooms.Events
{
    public class RoomResourcesCollectedEvent : IMessageBusEvent
    {
        public RoomResourcesCollectedEvent(RoomModel room, string resourceId, int quantity)
        {
            Room = room;
            ResourceId = resourceId;
            Quantity = quantity;
        }

        public RoomModel Room { get; }
        public string ResourceId { get; }
        public int Quantity { get; }
    }
}
