/*
 * Loading popup whose position and description text can be set by callers; its lifecycle hooks do
 * nothing.
 */
using TMPro;
using UnityEngine;

namespace Zaltanix.Zombies.UI.Menus
{
    public class LoadingPopup : Menu
    {
        public TextMeshProUGUI descriptionLabel;

        public void SetLocalPosition(Vector3 position)
        {
            // Sets localPosition, so the position is relative to the popup's parent transform, not
            // the world.
            transform.localPosition = position;
        }

        public void SetDescription(string text)
        {
            descriptionLabel.text = text;
        }

        protected override void ShowMenu() { }
        protected override void HideMenu() { }
        protected override void InitializeMenu() { }
        protected override void CleanMenu() { }
    }
}
