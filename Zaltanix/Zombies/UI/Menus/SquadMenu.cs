/*
 * Squad menu that shows the first non-leader character in the info widget and links the widget's
 * actions back to the MainMenu.
 */
using System.Linq;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.UI.Widgets;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    public class SquadMenu : Menu
    {
        public MainMenu mainMenu;
        public CharacterInfoWidget characterInfo;

        [Inject] private IWarehouse<zaltanix.core.model.character.Character> _characters;

        public void OnCloseButtonClicked()
        {
            Hide();
            // Closing calls OnSquadMenuHide, not OnBackToManagement as the other menus do.
            mainMenu.OnSquadMenuHide();
        }

        protected override void ShowMenu()
        {
            // OfType skips warehouse entries that are not this game's Character type; if no
            // non-leader is found, SetCharacter receives null.
            characterInfo.SetCharacter(_characters.OfType<Character>().FirstOrDefault(character => !character.IsLeader));
            // The "get more fragments" action opens the shop on its characters section.
            characterInfo.SetGetMoreFragmentsCallback(() => mainMenu.TransitionToShop(ShopMenu.Section.Characters));
            // After an upgrade, the MainMenu refreshes its buttons' information.
            characterInfo.SetUpgradeCharacterCallback(mainMenu.UpdateButtonsRelevantInfo);
            characterInfo.Show();
        }

        protected override void HideMenu()
        {
            // Hides the widget at once rather than through a transition.
            characterInfo.HideNow();
        }

        protected override void InitializeMenu() { }
        protected override void CleanMenu() { }
    }
}
