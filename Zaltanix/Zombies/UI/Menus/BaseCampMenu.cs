/*
 * Base camp menu that shows a counter of defense combat-log entries not yet flagged in
 * PlayerPrefsX. The counter is recomputed from the injected combat log on each read and pushed to
 * the badge whenever the menu is shown.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Zaltanix.Frameworks.CombatLog.Systems;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    public class BaseCampMenu : Menu
    {
        /// <summary>
        /// Context string passed to the combat log to pick which entries are counted.
        /// </summary>
        public string combatLogContext;
        public GameObject defenseLogNotification;
        public TextMeshProUGUI defenseLogLabel;

        [Inject] private ICombatLogSystem _combatLogSystem;

        public int DefenseLogCounter
        {
            get
            {
                // Queries Defense-type entries with no victory filter, then counts those whose
                // PlayerPrefsX flag under "combatLog" + entry id is not true; e.g. three entries
                // with one flagged give 2.
                return _combatLogSystem.FindEntries(combatLogContext, EVictoryFilter.None, ETypeFilter.Defense)
                    .Count(entry => !PlayerPrefsX.GetBool("combatLog" + entry.Id));
            }
        }

        public void RefreshNotifications()
        {
            // Read once so the badge's visibility and its label use the same count.
            int count = DefenseLogCounter;
            // A count of 0 hides the badge, though the label below is still set to "0".
            defenseLogNotification.SetActive(count > 0);
            defenseLogLabel.text = count.ToString();
        }

        protected override void ShowMenu()
        {
            RefreshNotifications();
        }

        protected override void HideMenu() { }
        protected override void InitializeMenu() { }
        protected override void CleanMenu() { }
    }
}
