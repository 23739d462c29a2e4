/*
 * Presents a base camp: Show places each room through BaseCampController and refreshes the base
 * props. It then rebuilds the views of every character in the camp. The view also tracks the one
 * selected room and moves the shared statesController between the "Management", "RoomInfo", "Edit"
 * and "ImprovementsEdit" ids. Entering each mode updates the matching menu from MenuProvider. The
 * room layout is pushed to RoomSystem only when Management is entered straight from Edit.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Systems.Rooms;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Views.Rooms;
using zaltanix.ui;
using Zenject;

namespace Zaltanix.Zombies.Views.BaseCamps
{
    public class BaseCampView : View<BaseCamp>
    {
        public MouseToGrid mouseToGrid;
        /// <summary>
        /// Created with the view, so every base camp view starts in "Management".
        /// </summary>
        public BaseCampStatesController statesController = new BaseCampStatesController();

        [Inject] private BaseCampController _baseCampController;
        [Inject] private RoomController _roomController;
        [Inject] private RoomSystem _roomSystem;
        [Inject] private CharactersController _charactersController;
        [Inject] private MenuProvider _menuProvider;

        private RoomView _selectedRoom;

        protected override void Show(BaseCamp model)
        {
            // Each room goes back to the X and Y stored in its model.
            foreach (RoomModel room in model)
                _baseCampController.PlaceRoom(model, room, room.X, room.Y, true);
            _baseCampController.RefreshBaseProps(model);
            // Character views are released before every character is shown again under this
            // transform.
            FreeAllCharacters();
            ShowAllCharacters();
        }

        public void OptimizeRendering()
        {
            // Asks every room's view to MakeStatic; each room in the model is expected to have a
            // view.
            foreach (RoomModel room in Model)
                _roomController.FindView(room).MakeStatic();
        }

        public void SelectRoomOnMainMenu(RoomModel room)
        {
            // Deselecting first keeps at most one room selected.
            ForceDeselectPreviousRoom();
            _selectedRoom = _roomController.FindView(room);
            _selectedRoom.Select();
            statesController.ChangeState("RoomInfo");
            // If the main menu is not available now, the widget step is skipped while selection
            // and state still change.
            _menuProvider.GetMenuNow<MainMenu>("UI_MainMenu")?.ShowContextualRoomWidget(room);
        }

        public void UpdateRoomContextualMenu(RoomModel room)
        {
            var mainMenu = _menuProvider.GetMenuNow<MainMenu>("UI_MainMenu");
            // Only refreshes a widget that is already shown; it never opens one.
            if (mainMenu != null && mainMenu.IsContextualRoomWidgetShown())
                mainMenu.ShowContextualRoomWidget(room);
        }

        public void ForceDeselectPreviousRoom()
        {
            if (_selectedRoom != null)
                _selectedRoom.Deselect();
            // Cleared even when nothing was selected, so later calls start fresh.
            _selectedRoom = null;
        }

        public void EnterEditMode()
        {
            ForceDeselectPreviousRoom();
            statesController.ChangeState("Edit");
        }

        public void EnterManagementMode()
        {
            // E.g. Edit to Management saves the layout, while ImprovementsEdit to Management does
            // not.
            if (statesController.CurrentStateId == "Edit")
                _roomSystem.UpdateLayout(Model);
            // The improvements menu is hidden on every entry, whatever the previous state.
            _menuProvider.GetMenuNow<EditImprovementsMenu>("UI_EditImprovementsMenu").Hide();
            statesController.ChangeState("Management");
        }

        public void EnterRoomImprovementsEditMode(RoomModel room, string targetGadgetId)
        {
            statesController.ChangeState("ImprovementsEdit");
            var menu = _menuProvider.GetMenuNow<EditImprovementsMenu>("UI_EditImprovementsMenu");
            // The menu is initialized once, on first use, before it gets a target.
            if (!menu.IsInitialized)
                menu.Initialize();
            // The target is set before Show so the menu opens on this room and gadget.
            menu.SetTarget(room, targetGadgetId);
            menu.Show();
        }

        public void FreeAllCharacters()
        {
            foreach (Character character in Model.Characters)
                _charactersController.FreeView(character);
        }

        public void ShowAllCharacters()
        {
            foreach (Character character in Model.Characters)
                _charactersController.Show(character, transform);
        }
    }
}
