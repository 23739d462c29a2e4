/*
 * Build menu whose only behaviour is its close button, which hides the menu and then returns the
 * assigned MainMenu to management.
 */
namespace Zaltanix.Zombies.UI.Menus
{
    public class BuildMenu : Menu
    {
        public MainMenu mainMenu;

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
