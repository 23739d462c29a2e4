/*
 * Contract for objects healed by an ITargeteable source, returning a float.
 */
using Zaltanix.Zombies.Model.Skills.Actions;

namespace Zaltanix.Zombies.Model.Combat.Damage
{
    public interface IHealable
    {
        float ApplyHeal(ITargeteable source, float amount);
    }
}
