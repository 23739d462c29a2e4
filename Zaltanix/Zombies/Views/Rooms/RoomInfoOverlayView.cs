/*
 * Shows the room's level one-based in the label; e.g. Level 2 displays "3".
 */
using TMPro;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Views.Rooms
{
    public class RoomInfoOverlayView : View<RoomModel>
    {
        public TextMeshProUGUI levelLabel;

        protected override void Show(RoomModel model)
        {
            levelLabel.text = (model.Level + 1).ToString();
        }
    }
}
