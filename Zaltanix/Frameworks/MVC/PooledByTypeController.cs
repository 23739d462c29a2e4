/*
 * Sends Show to the first pool whose Type string equals the given type. An unknown type returns
 * null rather than throwing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    public abstract class PooledByTypeController : MonoBehaviour
    {
        public List< PoolByTypeNode > pools;

        protected IEnumerable< PoolByTypeNode > Pools => pools;

        protected GenericPooledController FindPool( string type )
        {
            // List.Find returns null when nothing matches, and ?. turns that into a null pool.
            return pools.Find( node => node.Type == type )?.Pool;
        }

        public IUpdatableView Show( string type, object model )
        {
            return FindPool( type )?.Show( model );
        }
    }
}
