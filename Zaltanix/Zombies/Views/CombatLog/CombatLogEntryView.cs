/*
 * Shows the rival's name and a localized victory or defeat text; a missing translation shows the
 * UI_VICTORY or UI_DEFEAT key itself.
 */
using TMPro;
using Zaltanix.Frameworks.CombatLog.Systems;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Utils.Localization;

namespace Zaltanix.Zombies.Views.CombatLog
{
    public class CombatLogEntryView : View<CombatLogEntry>
    {
        public TextMeshProUGUI rivalLabel;
        public TextMeshProUGUI resultLabel;

        protected override void Show(CombatLogEntry model)
        {
            rivalLabel.text = model.rival;
            resultLabel.text = (model.victory ? "UI_VICTORY" : "UI_DEFEAT").Localize();
        }
    }
}
