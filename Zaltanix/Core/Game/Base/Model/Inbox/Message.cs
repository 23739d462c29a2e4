/*
 * The new GetType hides object.GetType and returns the MessageType, but only when called through a
 * Message-typed reference.
 */
namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    public class Message
    {
        public enum MessageType
        {
            Default,
            Season
        }

        public MessageType type;

        public new MessageType GetType()
        {
            return type;
        }
    }
}
