/*
 * Typed layer over GenericPooledController. Show and Find work with TModel and TView, and the
 * ProvideUpdatableView override makes the base Show take views from the overridable ProvideView.
 */
using System;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    public abstract class PooledController< TModel, TView > : GenericPooledController, IInitializable where TView : View< TModel >
    {
        public virtual void Initialize()
        {
        }

        public virtual TView Show( TModel model )
        {
            // Casting the model to object calls the base Show rather than this overload.
            return ( TView )Show( ( object )model );
        }

        public TView Find( Func< TModel, bool > predicate )
        {
            return Find< TModel, TView >( predicate );
        }

        protected virtual TView ProvideView()
        {
            return Provide().GetComponent< TView >();
        }

        protected override IUpdatableView ProvideUpdatableView()
        {
            return ProvideView();
        }
    }
}
