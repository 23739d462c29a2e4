/*
 * Keeps a handler list for each exact event type. Notify looks up the event's runtime type, so
 * handlers subscribed under a base or interface type get no derived events. Notify<T> publishes a
 * new default-constructed T.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Kernel;

namespace Zaltanix.Messaging
{
    public class MessageBus : IMessageBusGlobalSubscriber
    {
        private readonly Dictionary< Type, List< Action< IMessageBusEvent > > > _handlers = new Dictionary< Type, List< Action< IMessageBusEvent > > >();

        public void Subscribe< T >( Action< IMessageBusEvent > handler ) where T : IMessageBusEvent
        {
            if( !_handlers.TryGetValue( typeof( T ), out var handlers ) )
                _handlers[ typeof( T ) ] = handlers = new List< Action< IMessageBusEvent > >();

            // Duplicates are kept, so subscribing twice means two calls per event. UnSubscribe
            // removes one copy.
            handlers.Add( handler );
        }

        public void UnSubscribe< T >( Action< IMessageBusEvent > handler ) where T : IMessageBusEvent
        {
            if( _handlers.TryGetValue( typeof( T ), out var handlers ) )
                handlers.Remove( handler );
        }

        public void Notify( IMessageBusEvent e )
        {
            if( !_handlers.TryGetValue( e.GetType(), out var handlers ) )
                return;

            // Iterates a copy, so handlers can subscribe or unsubscribe while an event is being
            // sent.
            foreach( var handler in handlers.ToArray() )
                handler( e );
        }

        public void Notify< T >() where T : IMessageBusEvent, new()
        {
            Notify( new T() );
        }
    }
}
