/*
 * Bus event with no data; ChatController.Disconnect sends it before ChatConnectEvent.
 */
using Zaltanix.Messaging;

namespace zaltanix.core.game.chat.events
{
    public class ChatDisconnectEvent : IMessageBusEvent
    {
    }
}
