/*
 * Shows a confirmation popup with a localized inactivity message and only an accept button. The
 * task completes only when the player accepts.
 */
using UnityEngine;
using Zenject;
using zaltanix.taskmanager;
using Zaltanix.Zombies.Utils.Injection;
using zaltanix.ui;
using Zaltanix.Zombies.UI.Menus;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskShowInactivityPopup : Task
    {
        protected override void DoStart()
        {
            // MenuProvider is resolved from the global container at start rather than injected
            // into a field.
            MenuProvider menuProvider = InjectionSystem.Zenject.Resolve<MenuProvider>();
            ConfirmationPopup confirmationPopup = menuProvider.GetMenuNow<ConfirmationPopup>("UI_ConfirmationPopup");
            confirmationPopup.Initialize();
            confirmationPopup.SetLocalPosition(Vector3.zero);
            confirmationPopup.SetAcceptCallback(OnAcceptButtonClick);
            confirmationPopup.SetDescription(Language.Get("UI_INACTIVITY_ERROR", "UI"));
            confirmationPopup.SetAcceptText(Language.Get("UI_ACCEPT", "UI"));
            // With the cancel button off, accepting is the only way for this task to complete.
            confirmationPopup.DisableCancelButton();
            confirmationPopup.Show(false);
        }

        private void OnAcceptButtonClick()
        {
            Complete();
        }
    }
}
