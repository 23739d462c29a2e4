/*
 * Info panel for one improvement slot of a room, which either builds the first level or upgrades
 * the existing one. Callers set the room, the improvement (null when none is built yet), the
 * template, the slot index and the upgrade callback, then call Show. A successful build or upgrade
 * runs the callback, fetches the improvement again from the room and redraws the panel.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems.Rooms;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ImprovementInfoWidget : MonoBehaviour
    {
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI costLabel;
        public Button upgradeButton;

        [Inject] private RoomSystem _roomSystem;

        private RoomModel _room;
        private RoomImprovement _improvement;
        /// <summary>
        /// Static data for the improvement; its build_cost array has one entry per level and bounds
        /// the upgrade button.
        /// </summary>
        private RoomImprovementStaticModel _template;
        /// <summary>
        /// Slot index passed on when a new improvement is created.
        /// </summary>
        private int _index;
        private Action _onUpgraded;

        public void SetRoom(RoomModel room)
        {
            _room = room;
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public void SetRoomImprovement(RoomImprovement improvement)
        {
            _improvement = improvement;
        }

        public void SetRoomImprovementStaticModel(RoomImprovementStaticModel template)
        {
            _template = template;
        }

        public void SetIndex(int index)
        {
            _index = index;
        }

        public void SetUpgradeCallback(Action onUpgraded)
        {
            _onUpgraded = onUpgraded;
        }

        public void Show()
        {
            nameLabel.text = _template.name;
            // With no improvement yet, the first-level cost is shown; otherwise the cost of the
            // next level, Level + 1.
            costLabel.text = _improvement == null ? _template.build_cost[0].ToString() : _improvement.GetBuildCost(_improvement.Level + 1).ToString();
            // Upgrade is offered while a next level exists; e.g. with 3 build costs, Level 1 gives
            // 2 < 3 (shown) and Level 2 gives 3 < 3 (hidden).
            upgradeButton.gameObject.SetActive(_improvement == null || _improvement.Level + 1 < _template.build_cost.Length);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnUpgradeButtonClick()
        {
            // Creates the improvement in this slot when none exists, otherwise upgrades it; either
            // call reports success as a bool.
            bool done = _improvement == null
                ? _roomSystem.CreateImprovement(_room.Id, _template.id, _index, -1, -1, RoomImprovement.EOrientation.Right)
                : _roomSystem.UpgradeImprovement(_room.Id, _improvement.Id);
            if (done)
            {
                // Not null-checked, so SetUpgradeCallback must have been called before a
                // successful click.
                _onUpgraded();
                // Fetched again by template id, so after a first build the panel tracks the newly
                // created instance.
                _improvement = _room.GetImprovement(_template.id);
                // Redraws the cost and the button's visibility for the new level; on failure
                // nothing changes.
                Show();
            }
        }
    }
}
