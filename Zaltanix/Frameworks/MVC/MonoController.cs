/*
 * Drives one fixed view. Show activates it and passes in the model; FreeView cleans it, clears its
 * model and deactivates it.
 */
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    public abstract class MonoController< TModel, TView > : MonoBehaviour where TView : View< TModel >
    {
        public TView view;

        public TView Show( TModel model )
        {
            view.gameObject.SetActive( true );
            view.UpdateView( model );
            return view;
        }

        public void FreeView( TView view = null )
        {
            this.view.Clean();
            this.view.Model = default;
            this.view.gameObject.SetActive( false );
        }
    }
}
