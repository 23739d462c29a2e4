/*
 * Button badge showing how many of the "builder" resource the user has, refreshed on demand.
 */
using TMPro;
using UnityEngine;
using zaltanix.corebase.user;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets.Buttons
{
    public class BuildMenuButton : MonoBehaviour
    {
        public GameObject notification;
        public TextMeshProUGUI buildersLabel;

        [Inject] private UserController _userController;

        public void Refresh()
        {
            int builders = _userController.GetResourceAmount("builder");
            // The badge shows only for a positive amount; the label is set even when the amount is
            // 0.
            notification.SetActive(builders > 0);
            buildersLabel.text = builders.ToString();
        }
    }
}
