/*
 * Plain IChatMessage: sender id, message text, the sender's elo, level and clan, and an integer
 * timestamp.
 */
using zaltanix.core.model.chat;

namespace Zaltanix.Zombies.Model.Chat
{
    public class ChatMessage : IChatMessage
    {
        public string SenderId { get; set; }
        public string MessageText { get; set; }
        public int Elo { get; set; }
        public int Level { get; set; }
        public string ClanId { get; set; }
        public int TimeStamp { get; set; }
    }
}
