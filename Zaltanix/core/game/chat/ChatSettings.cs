/*
 * Chat tuning values: a maximum message length and the clan channel suffix string.
 */
namespace zaltanix.core.game.chat
{
    public class ChatSettings
    {
        public int MaxMessageLength = 140;
        public string ClanChannelSuffix = "clan_";
    }
}
