/*
 * Message bus event with no data, sent to handlers by its type alone.
 */
namespace Zaltanix.Messaging
{
    public class SyncErrorEvent : IMessageBusEvent
    {
    }
}
