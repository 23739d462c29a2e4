/*
 * Timed variant of the movement-speed percentage change. The base class handles duration, and
 * these hooks only stack and unstack the value on the character's stats. Stacking already pushes
 * the new movement total to locomotion.
 */
using Zaltanix.Zombies.Gameplay.Stats;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Views.Characters;
using Zenject;

namespace Zaltanix.Zombies.Gameplay.StatusEffects
{
    public class ReducedMovementTimedApplier : TimedStatusEffectApplier
    {
        public override EStatusEffect Status => EStatusEffect.ReducedMovement;

        public override bool IsValidTarget(ITargeteable target)
        {
            // The base Apply skips any target failing this check, so only character views receive
            // the effect.
            return target is CharacterView;
        }

        protected override void ApplyEffect(ITargeteable target, float value)
        {
            var character = target as CharacterView;
            if (character == null)
                return;

            character.Stats.StackPercentageModifier(CharacterStats.EStat.MovementSpeed, value);
        }

        protected override void RemoveEffect(ITargeteable target, float value)
        {
            var character = target as CharacterView;
            if (character == null)
                return;

            character.Stats.UnstackPercentageModifier(CharacterStats.EStat.MovementSpeed, value);
        }
    }
}
