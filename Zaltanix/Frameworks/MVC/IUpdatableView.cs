/*
 * Untyped view contract: its GameObject, its model as object, and an update taking any model.
 */
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    public interface IUpdatableView
    {
        GameObject GameObject { get; }
        object BaseModel { get; }

        void UpdateView( object model );
    }
}
