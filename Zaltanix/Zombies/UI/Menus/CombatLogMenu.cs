/*
 * Shows the player's combat log as a list of entry views split into a defense tab and an attack
 * tab. Showing the menu takes a snapshot with the snapshot camera, turns off the main camera and
 * opens the defense tab; hiding turns the main camera back on. Every tab switch first returns all
 * current views to the entry controller. It then asks the combat log system for entries of that
 * type in the configured context and gets one view per entry from the controller. Listing defense
 * entries also records each one as viewed in player prefs.
 */
using Zaltanix.Frameworks.CombatLog.Systems;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.CombatLog;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Views.CombatLog;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    public class CombatLogMenu : Menu
    {
        [Header("Parameters")]
        [SerializeField]
        private string _context;

        [Header("References")]
        [SerializeField]
        private Transform _itemsContainer;
        [SerializeField]
        private TabButton _attackTab;
        [SerializeField]
        private TabButton _defenseTab;
        [Inject(Id = "mainCamera")]
        private CameraBoxedZoom _mainCamera;
        [Inject]
        private SnapshotCamera _snapshotCamera;

        #region Controller References
        [Inject]
        private CombatLogEntryController _combatLogEntryController;
        [Inject]
        private ICombatLogSystem _combatLogSystem;
        #endregion

        [HideInInspector]
        public MainMenu mainMenu;

        /// <summary>
        /// Views currently placed under _itemsContainer. The list is created in InitializeMenu, so
        /// that must run before any tab is shown or cleaned.
        /// </summary>
        private List<CombatLogEntryView> _combatLogEntryViews;

        protected override void ShowMenu()
        {
            _snapshotCamera.TakeSnapshot();
            _mainCamera.Camera.enabled = false;
            OnDefenseTabClick();
        }

        /// <summary>
        /// Marks an entry as seen by setting a bool under "combatLog" followed by its id; for
        /// example, id "42" is stored under "combatLog42".
        /// </summary>
        private void StoreViewedDefenseLog(string id)
        {
            PlayerPrefsX.SetBool("combatLog" + id, true);
        }

        protected override void HideMenu()
        {
            _mainCamera.Camera.enabled = true;
        }

        protected override void InitializeMenu()
        {
            _combatLogEntryViews = new List<CombatLogEntryView>();
        }

        protected override void CleanMenu()
        {
            CleanEntries();
        }

        private void Refresh(string context, EVictoryFilter victoryFilter, ETypeFilter typeFilter)
        {
            var entries = _combatLogSystem.FindEntries(context, victoryFilter, typeFilter);

            foreach (var entry in entries)
            {
                var combatLogEntry = _combatLogEntryController.Show(entry);
                combatLogEntry.GameObject.transform.SetParent(_itemsContainer);
                _combatLogEntryViews.Add(combatLogEntry);
                // Only defense entries are recorded as viewed; attack entries never are.
                if (typeFilter == ETypeFilter.Defense)
                {
                    StoreViewedDefenseLog(entry.Id);
                }
            }
        }

        private void ShowDefenseEntries()
        {
            Refresh(_context, EVictoryFilter.None, ETypeFilter.Defense);
        }

        private void ShowAttackEntries()
        {
            Refresh(_context, EVictoryFilter.None, ETypeFilter.Attack);
        }

        /// <summary>
        /// Each view is cleaned before it goes back to the controller. The list is then emptied so
        /// the next Refresh starts from nothing.
        /// </summary>
        private void CleanEntries()
        {
            foreach (var entryView in _combatLogEntryViews)
            {
                entryView.Clean();
                _combatLogEntryController.FreeView(entryView);
            }
            _combatLogEntryViews.Clear();
        }

        public void OnCloseButtonClick()
        {
            Hide(false);
            // mainMenu is assigned from outside and must be set before the close button is used.
            mainMenu.OnBackToManagement();
        }

        public void OnDefenseTabClick()
        {
            _defenseTab.Select();
            _attackTab.Deselect();
            // Clearing before refreshing keeps one tab's entries from piling up on top of the
            // other's in the container.
            CleanEntries();
            ShowDefenseEntries();
        }

        public void OnAttackTabClick()
        {
            _defenseTab.Deselect();
            _attackTab.Select();
            CleanEntries();
            ShowAttackEntries();
        }
    }
}
