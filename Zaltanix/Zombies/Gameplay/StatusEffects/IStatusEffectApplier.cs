/*
 * Contract for an object that applies and removes one kind of status effect on a target, with an
 * optional value that defaults to zero.
 */
using Zaltanix.Zombies.Model.Skills.Actions;

namespace Zaltanix.Zombies.Gameplay.StatusEffects
{
    public interface IStatusEffectApplier
    {
        EStatusEffect Status { get; }
        bool IsApplied { get; }
        ITargeteable Target { get; }
        float Value { get; }

        void Apply(ITargeteable target, float value = 0f);
        void Remove(ITargeteable target, float value = 0f);
    }
}
