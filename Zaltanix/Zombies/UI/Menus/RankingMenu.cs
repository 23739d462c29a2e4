/*
 * Ranking menu whose close button hides the menu and then returns MainMenu to management.
 */
namespace Zaltanix.Zombies.UI.Menus
{
    public class RankingMenu : Menu
    {
        /// <summary>
        /// Write-only from outside; it must be assigned before the close button is used, or the
        /// call below throws.
        /// </summary>
        public MainMenu MainMenu { private get; set; }

        public void OnCloseButtonClicked()
        {
            Hide();
            MainMenu.OnBackToManagement();
        }

        protected override void ShowMenu() { }
        protected override void HideMenu() { }
        protected override void InitializeMenu() { }
        protected override void CleanMenu() { }
    }
}
