/*
 * Contextual room panel: Show marks it shown, opens its UI element and fills the improvements
 * widget for a room, and Hide reverses that. Upgrades made through the improvements widget redraw
 * that room's view through the RoomController.
 */
using UnityEngine;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Rooms;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ContextualRoomWidget : MonoBehaviour
    {
        public DoozyUI.UIElement element;

        [Inject] private ImprovementsWidget _improvementsWidget;
        [Inject] private RoomController _roomController;

        public bool IsShown { get; private set; }

        public void Show(RoomModel room)
        {
            IsShown = true;
            element.Show(false);
            // Cleaned before the new callback and data are set, so nothing from a previously shown
            // room is left.
            _improvementsWidget.Clean();
            // The lambda captures this room, so an upgrade redraws the view of the room that was
            // passed to Show.
            _improvementsWidget.OnImprovementUpgraded = widget => _roomController.FindView(room).UpdateView(room);
            _improvementsWidget.UpdateView(room);
        }

        public void Hide(bool instant = false)
        {
            IsShown = false;
            element.Hide(instant);
            // The improvements widget is cleaned on every hide, whether instant or not.
            _improvementsWidget.Clean();
        }
    }
}
