/*
 * Lets the player finish a room immediately for premium currency. Setup stores the room to finish,
 * the target room template and two callbacks. ShowMenu fills in the cost and a localized sentence
 * naming both rooms. The accept button finishes the room and runs the accept callback, while the
 * refuse button runs only the refuse callback. Setup has to run before the popup is shown, because
 * ShowMenu reads both rooms.
 */
using System;
using UnityEngine;
using Zenject;
using zaltanix.buildings;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Systems.Rooms;
using TMPro;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Zombies.Controllers.Premium;
using PlayerPrefs = Zaltanix.Zombies.Utils.Preferences.PlayerPrefs;

namespace Zaltanix.Zombies.UI.Menus
{
    public class FinishRoomPopup : Menu
    {
        [ Inject ]
        BuildingsController _buildingsController;
        [ Inject ]
        RoomSystem _roomSystem;
        [ Inject ]
        GameStaticModel _gameStaticModel;
            
    // References
        public FormattedLocalizedLabel descriptionLabel;
        public TextMeshProUGUI costAmountLabel;

        Action _onAcceptAction;
        Action _onRefuseAction;

        RoomModel _suggestedRoom;
        RoomStaticModel _targetRoom;

        /// <summary>
        /// Only stores references; nothing is computed until ShowMenu runs.
        /// </summary>
        public void Setup(RoomModel suggestedBuilding, RoomStaticModel targetBuilding, Action onAcceptAction, Action onRefuseAction)
        {
            _suggestedRoom = suggestedBuilding;
            _targetRoom = targetBuilding;
            _onAcceptAction = onAcceptAction;
            _onRefuseAction = onRefuseAction;
        }

        // Buttons methods
        public void OnAcceptButtonClicked()
        {
            // The room is finished before the popup hides, so the accept callback runs after
            // FinishInstantly has returned.
            _roomSystem.FinishInstantly(_suggestedRoom.Id, true);
            Hide();
            _onAcceptAction();
        }

        public void OnRefuseButtonClicked()
        {
            Hide();
            _onRefuseAction();
        }

        protected override void ShowMenu()
        {
            // The cost is for the next level, not the current one: a room at level 2 is priced for
            // level 3.
            int cost = _buildingsController.CalculateFinishPremiumCost(_suggestedRoom.Building.Id, _suggestedRoom.Level+1);

            costAmountLabel.text = cost.ToDotSeparated();

            // Template ids are upper-cased to form the localization keys in the Rooms category.
            string suggestedBuildingName = LocalizationSystem.Localize(_suggestedRoom.Template.id.ToUpper(), LocalizationSystem.ECategory.Rooms);
            string targetBuildingName = LocalizationSystem.Localize(_targetRoom.id.ToUpper(), LocalizationSystem.ECategory.Rooms);

            descriptionLabel.Localize(suggestedBuildingName, targetBuildingName);
        }

        protected override void HideMenu()
        {
        }

        protected override void InitializeMenu()
        {
        }

        protected override void CleanMenu()
        {
            // Both callbacks are cleared here, so Setup must run again before either button can be
            // used.
            _onAcceptAction = null;
            _onRefuseAction = null;
        }
    }
}
