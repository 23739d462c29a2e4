using UnityEngine;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ContextualRoomWidget : MonoBehaviour
    {
        public DoozyUI.UIElement element;

        public bool IsShown { get; private set; }

        public void Show(RoomModel room)
        {
            IsShown = true;
            element.Show(false);
        }

        public void Hide(bool instant = false)
        {
            IsShown = false;
            element.Hide(instant);
        }
    }
}
