/*
 * Stores the model, then calls the subclass Show. The object overload casts first, so a model of
 * another reference type throws InvalidCastException.
 */
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    public abstract class View< TModel > : MonoBehaviour, IUpdatableView
    {
        public TModel Model { get; protected internal set; }
        public GameObject GameObject => gameObject;
        public object BaseModel => Model;

        protected abstract void Show( TModel model );

        public virtual void Clean()
        {
        }

        public void UpdateView( TModel model )
        {
            // Assigned first so that Show can already read Model.
            Model = model;
            Show( model );
        }

        public void UpdateView( object model )
        {
            UpdateView( ( TModel )model );
        }
    }
}
