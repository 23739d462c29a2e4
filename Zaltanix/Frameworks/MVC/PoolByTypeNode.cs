/*
 * Serializable pairing of a type string with the pooled controller that serves that type.
 */
using System;

namespace Zaltanix.Frameworks.MVC
{
    [Serializable]
    public class PoolByTypeNode
    {
        public string Type;
        public GenericPooledController Pool;
    }
}
