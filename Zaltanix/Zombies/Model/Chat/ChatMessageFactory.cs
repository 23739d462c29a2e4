/*
 * Each Create call returns a new, empty ChatMessage typed as IChatMessage.
 */
using zaltanix.core.model.chat;

namespace Zaltanix.Zombies.Model.Chat
{
    public class ChatMessageFactory
    {
        public IChatMessage Create()
        {
            return new ChatMessage();
        }
    }
}
