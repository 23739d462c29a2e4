/*
 * Shows a battle entity's level and colours its bar by role. It keeps the view floating above the
 * model's target at a fixed offset.
 */
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Combat;

namespace Zaltanix.Zombies.Views.Combat
{
    public class BattleEntityInfoView : View<BattleEntityInfo>
    {
        public Text levelLabel;
        public Image bar;
        public Vector3 offset = new Vector3(0f, 2.5f, 0f);

        protected override void Show(BattleEntityInfo model)
        {
            levelLabel.text = model.Level.ToString();
        }

        public void AsAlly()
        {
            bar.color = Color.green;
        }

        public void AsLeader()
        {
            bar.color = Color.yellow;
        }

        public void AsEnemy()
        {
            bar.color = Color.red;
        }

        private void LateUpdate()
        {
            // LateUpdate runs after all Update calls, so the target has already moved this frame;
            // e.g. a target at (1,0,3) puts the view at (1,2.5,3).
            transform.position = Model.Target.position + offset;
        }
    }
}
