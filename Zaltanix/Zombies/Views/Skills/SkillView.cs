/*
 * Shows the character's skill name from the Skills category; with no text there, NameKey itself is
 * shown.
 */
using TMPro;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Utils.Localization;

namespace Zaltanix.Zombies.Views.Skills
{
    public class SkillView : View<Character>
    {
        public TextMeshProUGUI nameLabel;

        protected override void Show(Character model)
        {
            nameLabel.text = LocalizationSystem.Localize(model.Skill.NameKey, LocalizationSystem.ECategory.Skills);
        }
    }
}
