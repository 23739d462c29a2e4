/*
 * Defines an enumerable store keyed by id. It registers, finds and removes items, and resolves
 * references for one item, for every item, or only for pending items.
 */
using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Warehouses
{
    public interface IWarehouse< T > : IEnumerable< T >
    {
        T Find( string id );
        void Register( string id, T item );
        void RegisterAndResolve( string id, T item );
        void Unregister( string id );
        void ResolveReferences( string id );
        void ResolveReferences( T item );
        void ResolveAllReferences();
        void ResolvePending();
    }
}
