/*
 * Factions menu with buttons that move the MainMenu to faction creation or back to management. It
 * also offers a static helper that shows a clan error in a shared confirmation popup.
 */
using UnityEngine;
using Zaltanix.Frameworks.Clans.Systems;
using Zaltanix.Zombies.Utils.Injection;
using Zaltanix.Zombies.Utils.Localization;
using zaltanix.ui;

namespace Zaltanix.Zombies.UI.Menus
{
    public class FactionsMenu : Menu
    {
        public MainMenu mainMenu;

        /// <summary>
        /// Static, so it works without a menu instance; it resolves the MenuProvider from the
        /// global Zenject container.
        /// </summary>
        public static void ShowClanError(ClanSystem clanSystem, EClanOperationError error)
        {
            var popup = InjectionSystem.Zenject.Resolve<MenuProvider>().GetMenuNow<ConfirmationPopup>("UI_ConfirmationPopup");
            popup.Initialize();
            popup.SetLocalPosition(Vector3.zero);
            // No accept callback and no cancel button, so the popup can only be dismissed, with no
            // follow-up action.
            popup.SetAcceptCallback(null);
            // The key is built from the enum name; e.g. a value named X gives "UI_CLAN_ERROR_X"
            // before localizing.
            popup.SetDescription(("UI_CLAN_ERROR_" + error).Localize());
            popup.SetAcceptText("UI_ACCEPT".Localize());
            popup.DisableCancelButton();
            // Show is called last, after every field above has been set.
            popup.Show();
        }

        public void OnCreateFactionButtonClicked()
        {
            mainMenu.TransitionTo(MainMenu.EState.CreateFaction);
        }

        public void OnCloseButtonClicked()
        {
            Hide();
            mainMenu.OnBackToManagement();
        }

        protected override void ShowMenu() { }
        protected override void HideMenu() { }
        protected override void InitializeMenu() { }
        protected override void CleanMenu() { }
    }
}
