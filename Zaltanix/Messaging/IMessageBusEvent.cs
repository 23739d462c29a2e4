/*
 * Marker interface with no members, required of every message bus event.
 */
namespace Zaltanix.Messaging
{
    public interface IMessageBusEvent
    {
    }
}
