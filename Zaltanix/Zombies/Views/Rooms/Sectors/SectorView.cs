/*
 * Sector view holding a collider and a highlight mesh. Every Show turns the highlight off. Other
 * code can assign ConnectionController, but only this class can read it.
 */
using UnityEngine;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Rooms.Connections;
using Zaltanix.Zombies.Model.Rooms.Sectors;

namespace Zaltanix.Zombies.Views.Rooms.Sectors
{
    public class SectorView : View<Sector>
    {
        public BoxCollider SectorCollider;
        public GameObject HighlightMeshObject;

        public ConnectionController ConnectionController { private get; set; }

        protected override void Show(Sector model)
        {
            ToggleHighlight(false);
        }

        public void ToggleHighlight(bool on)
        {
            HighlightMeshObject.SetActive(on);
        }
    }
}
