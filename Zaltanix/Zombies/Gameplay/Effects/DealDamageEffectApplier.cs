/*
 * Applies an instant, fixed amount of damage to a target, credited to Owner; Remove does nothing
 * because nothing lasting is applied.
 */
using Zaltanix.Zombies.Gameplay.Effects;
using Zaltanix.Zombies.Model.Skills.Actions;
using UnityEngine;

namespace Zaltanix.Zombies.Gameplay.Effects
{
    public class DealDamageEffectApplier : MonoBehaviour, IEffectApplier
    {
        public float amount;

        public ITargeteable Owner { get; set; }

        public float Value
        {
            get { return amount; }
            set { amount = value; }
        }

        public void Apply(ITargeteable target)
        {
            // Null targets are ignored.
            if (target == null) return;
            target.Health.ApplyDamage(this.Owner, this.Value);
        }

        public void Remove(ITargeteable target)
        {
        }
    }
}
