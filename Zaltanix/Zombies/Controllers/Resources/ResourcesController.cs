/*
 * Checks whether the user holds enough of a resource. If so it runs the success callback; if not
 * it runs the fail callback and opens a popup saying the resource is short. It also plays a
 * collect sound chosen by resource type.
 */
using System;
using UnityEngine;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils.Localization;
using zaltanix.corebase.user;
using zaltanix.ui;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Resources
{
    public class ResourcesController
    {
        [Inject] private UserController _userController;
        [Inject] private MenuProvider _menuProvider;
        [Inject] private AudioSystem _audioSystem;

        public void CheckResource(string resourceType, int amount, Action onSuccess, Action onFail = null)
        {
            // An equal amount is enough: holding 50 for a cost of 50 succeeds.
            if (_userController.GetResourceAmount(resourceType) >= amount)
            {
                onSuccess();
                return;
            }

            // onFail runs before the popup opens. The popup has only an accept button with no
            // callback, and its text key is built from the upper-cased type, so "coins" gives
            // UI_NOT_ENOUGH_COINS.
            onFail?.Invoke();
            var popup = _menuProvider.GetMenuNow<ConfirmationPopup>("UI_ConfirmationPopup");
            popup.Initialize();
            popup.SetLocalPosition(Vector3.zero);
            popup.SetAcceptCallback(null);
            popup.SetDescription(("UI_NOT_ENOUGH_" + resourceType.ToUpper()).Localize());
            popup.SetAcceptText("UI_ACCEPT".Localize());
            popup.DisableCancelButton();
            popup.Show();
        }

        public void ShowCollectFX(string resourceType, Vector3 position)
        {
            // The sound id is the resource type appended to "UI-Collect-", for example
            // "UI-Collect-coins".
            _audioSystem.Play("UI-Collect-" + resourceType, AudioSystem.ECategory.UI2D);
        }
    }
}
