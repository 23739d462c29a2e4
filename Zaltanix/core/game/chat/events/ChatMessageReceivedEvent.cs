/*
 * Bus event carrying messages with their sender ids in parallel arrays; ChatController sends
 * one-element arrays for each local message.
 */
using Zaltanix.Messaging;
using zaltanix.core.model.chat;

namespace zaltanix.core.game.chat.events
{
    public class ChatMessageReceivedEvent : IMessageBusEvent
    {
        public string[] Senders { get; }
        public IChatMessage[] Messages { get; }

        public ChatMessageReceivedEvent( string[] senders, IChatMessage[] messages )
        {
            Senders = senders;
            Messages = messages;
        }
    }
}
