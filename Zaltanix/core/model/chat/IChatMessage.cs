/*
 * Mutable chat message fields; ChatController fills every one except Level when publishing.
 */
namespace zaltanix.core.model.chat
{
    public interface IChatMessage
    {
        string SenderId { get; set; }
        string MessageText { get; set; }
        int Elo { get; set; }
        int Level { get; set; }
        string ClanId { get; set; }
        int TimeStamp { get; set; }
    }
}
