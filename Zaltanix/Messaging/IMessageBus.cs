/*
 * Defines adding and removing handlers for each event type T, and publishing an event to them.
 */
using System;

namespace Zaltanix.Messaging
{
    public interface IMessageBus
    {
        void Subscribe< T >( Action< IMessageBusEvent > handler ) where T : IMessageBusEvent;
        void UnSubscribe< T >( Action< IMessageBusEvent > handler ) where T : IMessageBusEvent;
        void Notify( IMessageBusEvent e );
    }
}
