/*
 * Immutable pairing of a chat message with its sender id, the form in which ChatController stores
 * channel history.
 */
namespace zaltanix.core.model.chat
{
    public class ChatMessagePair
    {
        public string SenderId { get; }
        public IChatMessage Message { get; }

        public ChatMessagePair( string senderId, IChatMessage message )
        {
            SenderId = senderId;
            Message = message;
        }
    }
}
