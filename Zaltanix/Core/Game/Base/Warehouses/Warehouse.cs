/*
 * Register stores an item and queues its id as pending. The constructor's callback then runs on
 * the item through RegisterAndResolve, ResolveReferences, ResolvePending or ResolveAllReferences,
 * and each of these drops the pending ids it handles. With no callback, resolving only clears
 * pending ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zaltanix.Core.Game.Base.Warehouses
{
    // Holds the live objects of one kind by id; resolving lets an object look up the objects it refers to.
    public class Warehouse< T > : IWarehouse< T > where T : class
    {
        private readonly Dictionary< string, T > _items = new Dictionary< string, T >();
        /// <summary>
        /// This is a List, so an id registered twice is queued twice.
        /// </summary>
        private readonly List< string > _pending = new List< string >();
        private readonly Action< T > _resolve;

        public Warehouse( Action< T > resolve = null )
        {
            _resolve = resolve;
        }

        public T Find( string id )
        {
            return id != null && _items.TryGetValue( id, out T item ) ? item : null;
        }

        public void Register( string id, T item )
        {
            // The indexer overwrites an item already stored under the same id. A null id throws.
            _items[ id ] = item;
            _pending.Add( id );
        }

        public void RegisterAndResolve( string id, T item )
        {
            Register( id, item );
            ResolveReferences( id );
        }

        public void Unregister( string id )
        {
            _items.Remove( id );
            // List.Remove drops only the first copy, so an id queued twice stays pending.
            // Resolving it later finds null and does nothing.
            _pending.Remove( id );
        }

        public void ResolveReferences( string id )
        {
            // Find returns null for an unknown id, and the next overload skips null.
            _pending.Remove( id );
            ResolveReferences( Find( id ) );
        }

        public void ResolveReferences( T item )
        {
            if( item != null )
                _resolve?.Invoke( item );
        }

        public void ResolveAllReferences()
        {
            _pending.Clear();
            // The values are copied first, so the callback can add or remove items without
            // breaking the loop.
            foreach( T item in _items.Values.ToList() )
                ResolveReferences( item );
        }

        public void ResolvePending()
        {
            // Iterates a copy because ResolveReferences removes each id from _pending.
            foreach( string id in _pending.ToList() )
                ResolveReferences( id );
        }

        public IEnumerator< T > GetEnumerator()
        {
            return _items.Values.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
