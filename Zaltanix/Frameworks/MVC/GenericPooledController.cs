/*
 * Pools objects made from one prefab, keeping handed-out objects in a used list and returned ones
 * in a free stack. Show gets a view from the overridable ProvideUpdatableView and fills it with a
 * model. FreeView cleans the view, clears its model and returns its object to the stack. Find
 * searches only the objects in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    public class GenericPooledController : MonoBehaviour
    {
        public GameObject prefab;

        [Inject] private DiContainer _container;

        private readonly List< GameObject > _used = new List< GameObject >();
        private readonly Stack< GameObject > _free = new Stack< GameObject >();

        public TView Find< TModel, TView >( Func< TModel, bool > predicate ) where TView : View< TModel >
        {
            // Skips objects that have no TView. Returns null when nothing matches.
            return _used.Select( used => used.GetComponent< TView >() ).FirstOrDefault( view => view != null && predicate( view.Model ) );
        }

        public IUpdatableView Show( object model )
        {
            IUpdatableView view = ProvideUpdatableView();
            view.UpdateView( model );
            return view;
        }

        public void FreeView( IUpdatableView view )
        {
            // Clean and Model are looked up by name at run time, so the view's class needs a
            // public Clean method and a Model property, as View<TModel> has.
            view.GetType().GetMethod( "Clean" ).Invoke( view, null );
            view.GetType().GetProperty( "Model" ).SetValue( view, null );
            Free( view.GameObject );
        }

        public GameObject Provide()
        {
            // Reuses the most recently freed object before making a new one through the container.
            GameObject instance = _free.Count > 0 ? _free.Pop() : _container.InstantiatePrefab( prefab, transform );
            instance.SetActive( true );
            _used.Add( instance );
            return instance;
        }

        protected void FreeAll()
        {
            // Iterates a copy because Free removes each object from _used.
            foreach( GameObject used in _used.ToList() )
                Free( used );
        }

        private void Free( GameObject instance )
        {
            _used.Remove( instance );
            instance.SetActive( false );
            instance.transform.SetParent( transform, false );
            _free.Push( instance );
        }

        protected virtual IUpdatableView ProvideUpdatableView()
        {
            return Provide().GetComponent< IUpdatableView >();
        }
    }
}
