/*
 * Heals a target by a fixed amount credited to Owner and can play a named one-shot fx on it;
 * Remove does nothing because the heal is instant.
 */
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Systems;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Gameplay.Effects
{
    public class HealDamageEffectApplier : MonoBehaviour, IEffectApplier
    {
        public float amount;
        public string fxOnTargetName;

        [Inject] private OneShotFXSystem _oneShotFxSystem;
        
        public ITargeteable Owner { get; set; }

        public float Value
        {
            get { return amount; }
            set { amount = value; }
        }

        public void Apply(ITargeteable target)
        {
            if (target == null) return;
            target.Health.ApplyHeal(this.Owner, this.Value);

            // An empty name skips the fx; otherwise it is parented to the target's AI controller
            // so that it follows the target.
            if (!string.IsNullOrEmpty(fxOnTargetName))
            {
                var fx =_oneShotFxSystem.Play(fxOnTargetName, target.Position);
                fx.transform.SetParent(target.AiController.transform);
            }
        }

        public void Remove(ITargeteable target)
        {
        }
    }
}
