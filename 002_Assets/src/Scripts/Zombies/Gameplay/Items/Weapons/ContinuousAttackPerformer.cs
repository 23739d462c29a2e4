using Zaltanix.Zombies.Model.Skills.Actions;
using UnityEngine;

namespace Zaltanix.Zombies.Gameplay.Items.Weapons
{
    public class ContinuousAttackPerformer : MonoBehaviour, IAttackPerformer
    {
        public AnimationCurve damageSpeed;
        public float attackCooldown = 1.0f;
        public int damageIntervals = 6;

        [HideInInspector]
        public float minDamage;

        [HideInInspector]
        public float maxDamage;
        
        [HideInInspector]
        public float duration;

        public void Attack(ITargeteable source, ITargeteable target, int damage)
        {
        }
    }
}
