/*
 * Pooled controller for sector views. It gives each view it provides the injected
 * ConnectionController and tracks one highlighted sector. Highlight switches the previous sector
 * off, finds the view whose model Id matches and toggles it. The view is remembered only when
 * turned on.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Rooms.Connections;
using Zaltanix.Zombies.Model.Rooms.Sectors;
using Zaltanix.Zombies.Views.Rooms.Sectors;
using Zaltanix.Zombies.Config.Common.Databases;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Rooms.Sectors
{
	/// <summary>
	/// Controller for Sector
	/// </summary>
	public class SectorController : PooledController<Sector, SectorView>
    {
        #region Inner_References

        [Inject] protected ConnectionController ConnectionController;
        
        
        private SectorView _highlightedSector;
        #endregion

        /// <summary>
        /// Each view handed out through this override gets the connection controller before the
        /// caller sees it.
        /// </summary>
        protected override SectorView ProvideView()
        {
            var view = base.ProvideView();
            view.ConnectionController = ConnectionController;
			return view;
        }
        
        public void Highlight(string id, bool toggle)
        {
            if (_highlightedSector != null)
            {
                _highlightedSector.ToggleHighlight(false);
            }

            // Searches only this controller's views; with no match, nothing new is highlighted.
            SectorView view = this.Find<Sector, SectorView>(viewModel => viewModel.Id == id);

            if (view != null)
            {
                view.ToggleHighlight(toggle);

                _highlightedSector = toggle ? view : null;
            }
        }
    }
}
