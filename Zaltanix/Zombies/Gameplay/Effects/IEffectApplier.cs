/*
 * Contract for an effect with a settable owner that can be applied to and removed from a target.
 */
using Zaltanix.Zombies.Model.Skills.Actions;

namespace Zaltanix.Zombies.Gameplay.Effects
{
    public interface IEffectApplier
    {
        ITargeteable Owner { get; set; }

        void Apply(ITargeteable target);
        void Remove(ITargeteable target);
    }
}
