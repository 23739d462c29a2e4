/*
 * Lists a room's improvements as clickable widgets and opens a shared info panel for the one
 * clicked. Show rebuilds the list from the room template's improvement codenames. Built
 * improvements get views from the view controller, and unbuilt ones get pooled views bound only to
 * their static template. A click remembers the widget and wires the info panel's upgrade callback
 * back here. After an upgrade, the widget is rebound to the newly created improvement and the
 * OnImprovementUpgraded event is raised. Clean returns every listed widget to the view controller
 * and hides the panel.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Views.BaseCamps;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets {
    public class ImprovementsWidget : View<RoomModel> {
        [SerializeField] private ImprovementInfoWidget _improvementInfoWidget;
        [SerializeField] private Transform _widgetsContainer;
        [SerializeField] private LocalizedLabel _noImprovementsLabel;
        [Inject] private RoomImprovementViewController _roomImprovementViewController;
        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private BaseCampController _baseCampController;
        [Inject] private IWarehouse<RoomModel> _roomWarehouse;
        /// <summary>
        /// Every widget added by either RefreshImprovement overload, kept so Clean can free them.
        /// </summary>
        private readonly List<RoomImprovementWidgetView> _widgets = new List<RoomImprovementWidgetView>();
        /// <summary>
        /// Widget last clicked; OnRoomImprovementUpgraded relies on it being set.
        /// </summary>
        private RoomImprovementWidgetView _selectedWidgetView;

        public delegate void ImprovementEvent(RoomImprovementWidgetView widget);

        /// <summary>
        /// Starts as a no-op so it can be invoked without a null check when nothing has subscribed.
        /// </summary>
        public ImprovementEvent OnImprovementUpgraded = DefaultAction;

        private static void DefaultAction(RoomImprovementWidgetView widget) { }

        protected override void Show(RoomModel model) {
            // Clears the selection left over from a previously shown room before the list is
            // rebuilt.
            _selectedWidgetView = null;
            RefreshImprovements(model);
        }

        public override void Clean() {
            foreach (RoomImprovementWidgetView improvementWidget in _widgets) {
                // Pooled template-only widgets are freed through the controller too, not returned
                // to the pool directly.
                _roomImprovementViewController.FreeView(improvementWidget);
            }

            _widgets.Clear();
            _improvementInfoWidget.Hide();
            _selectedWidgetView = null;
            base.Clean();
        }

        private void RefreshImprovements(RoomModel room) {
            // The empty label appears only when every template entry is either the main
            // improvement or of type "Defense".
            if (HasUpgradableImprovements(room)) {
                _noImprovementsLabel.gameObject.SetActive(false);
                // Order follows the template's list, so unbuilt improvements keep their slots
                // among built ones.
                foreach (string improvementCodename in room.Template.improvements) {
                    RoomImprovement roomImprovement = room.GetImprovement(improvementCodename);
                    RoomImprovementStaticModel template = _gameStaticModel.GetRoomImprovement(improvementCodename);
                    RoomImprovementWidgetView improvementView;
                    if (roomImprovement != null) {
                        // The main improvement is excluded from the list, matched by instance Id.
                        if (IsMainImprovement(room, roomImprovement)) {
                            continue;
                        }

                        improvementView = RefreshImprovement(room, roomImprovement);
                    }
                    else {
                        // No built instance exists, so a placeholder widget is made from the
                        // static template.
                        improvementView = RefreshImprovement(room, template);
                    }

                    improvementView.transform.SetParent(_widgetsContainer);
                }
            }
            else {
                _noImprovementsLabel.gameObject.SetActive(true);
            }
        }

        private static bool HasMainImprovement(RoomModel room) {
            return room.MainImprovement != null;
        }

        private bool HasUpgradableImprovements(RoomModel room) {
            int upgradableImprovements = 0;
            foreach (string improvementCodename in room.Template.improvements) {
                // Here the main improvement is matched by template id, because this count never
                // looks at built instances.
                if (IsMainImprovement(room, improvementCodename)) {
                    continue;
                }

                RoomImprovementStaticModel template = _gameStaticModel.GetRoomImprovement(improvementCodename);
                if (template.type == "Defense") {
                    continue;
                }

                // Example: codenames A (main), B (Defense) and C give a count of 1, so the list is
                // shown.
                upgradableImprovements++;
            }

            return upgradableImprovements > 0;
        }

        private bool IsMainImprovement(RoomModel room, RoomImprovement improvement) {
            return HasMainImprovement(room) && room.MainImprovement.Id == improvement.Id;
        }

        private bool IsMainImprovement(RoomModel room, string improvementTemplateId) {
            return HasMainImprovement(room) && room.MainImprovement.Template.id == improvementTemplateId;
        }

        private RoomImprovementWidgetView RefreshImprovement(
            RoomModel room, RoomImprovement improvement) {
            // Reuses a view already showing this improvement; a reused view is not re-added to
            // _widgets or rebound to a new callback.
            var widgetView = _roomImprovementViewController.Find(model => model != null && model.Id == improvement.Id);
            if (widgetView == null) {
                widgetView = _roomImprovementViewController.Show(improvement);
                widgetView.transform.SetParent(_widgetsContainer);
                _widgets.Add(widgetView);
                // Position within the room template's improvement list, shared with the info panel
                // on click.
                int index = room.IndexOfImprovement(improvement.TemplateId);
                widgetView.SetIndex(index);
                widgetView.SetClickCallback(OnRoomImprovementWidgetViewClick);
                widgetView.Enable();
            }

            return widgetView;
        }

        private RoomImprovementWidgetView RefreshImprovement(
            RoomModel room, RoomImprovementStaticModel improvementTemplate) {
            // Always takes a fresh pooled object, since there is no improvement model to look a
            // view up by.
            var widgetView = _roomImprovementViewController.pool.Provide().GetComponent<RoomImprovementWidgetView>();
            widgetView.transform.SetParent(_widgetsContainer);
            _widgets.Add(widgetView);
            int index = room.IndexOfImprovement(improvementTemplate.id);
            // The widget has no improvement model, so the room is set directly to give it context.
            widgetView.Room = room;
            widgetView.SetIndex(index);
            widgetView.SetClickCallback(OnRoomImprovementWidgetViewClick);
            widgetView.SetRoomImprovementStaticModel(improvementTemplate);
            widgetView.Enable();
            return widgetView;
        }

        private void OnRoomImprovementWidgetViewClick(RoomImprovementWidgetView widgetView) {
            _selectedWidgetView = widgetView;

            _improvementInfoWidget.SetRoom(Model);
            _improvementInfoWidget.SetPosition(widgetView.transform.position);
            _improvementInfoWidget.SetRoomImprovement(widgetView.Model);
            _improvementInfoWidget.SetRoomImprovementStaticModel(widgetView.StaticModel);
            _improvementInfoWidget.SetIndex(widgetView.Index);
            // The panel calls back into OnRoomImprovementUpgraded, which acts on the widget stored
            // just above.
            _improvementInfoWidget.SetUpgradeCallback(OnRoomImprovementUpgraded);
            _improvementInfoWidget.Show();
        }

        public void OnRoomEditButtonClick() {
            // Passes null as the second argument and hands the room over to the base camp view's
            // edit mode.
            _baseCampController.View.EnterRoomImprovementsEditMode(Model, null);
        }

        public void OnRoomImprovementUpgraded() {
            // A null model means the upgrade built a previously missing improvement.
            if (_selectedWidgetView.Model == null) {
                // Re-resolves the room's references so GetImprovement can find the newly created
                // instance by its template id.
                _roomWarehouse.ResolveReferences(Model);
                RoomImprovement improvement = Model.GetImprovement(_selectedWidgetView.StaticModel.id);
                if (improvement != null) {
                    // If no instance is found, the widget stays bound only to its template.
                    _selectedWidgetView.UpdateView(improvement);
                }
            }

            _selectedWidgetView.Enable();
            OnImprovementUpgraded(_selectedWidgetView);
        }
    }
}
