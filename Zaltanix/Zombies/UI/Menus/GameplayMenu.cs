/*
 * Gameplay menu with a plunder label that shows a room's id when a warehouse is plundered and is
 * hidden again when the menu hides.
 */
using TMPro;
using Zaltanix.Zombies.Views.Rooms;

namespace Zaltanix.Zombies.UI.Menus
{
    public class GameplayMenu : Menu
    {
        public TextMeshProUGUI plunderLabel;

        public void OnWarehousePlundered(RoomView roomView)
        {
            // Shows the room model's Id directly, with no localization.
            plunderLabel.text = roomView.Model.Id;
            plunderLabel.gameObject.SetActive(true);
        }

        protected override void ShowMenu()
        {
        }

        protected override void HideMenu()
        {
            // Hiding here keeps an old plunder message from still being on screen the next time
            // the menu is shown.
            plunderLabel.gameObject.SetActive(false);
        }

        protected override void InitializeMenu()
        {
        }

        protected override void CleanMenu()
        {
        }
    }
}
