/*
 * Adds Notify<T> to the message bus; it publishes a newly constructed event of type T.
 */
using Zaltanix.Messaging;

namespace Zaltanix.Kernel
{
    public interface IMessageBusGlobalSubscriber : IMessageBus
    {
        void Notify< T >() where T : IMessageBusEvent, new();
    }
}
