using TMPro;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;

namespace Zaltanix.Zombies.Views.Skills
{
    public class SkillView : View<Character>
    {
        public TextMeshProUGUI nameLabel;

        protected override void Show(Character model)
        {
            nameLabel.text = model.Skill.NameKey;
        }
    }
}
