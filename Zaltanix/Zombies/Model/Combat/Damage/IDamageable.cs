/*
 * Contract for objects that take damage from an ITargeteable source and return a float.
 */
using Zaltanix.Zombies.Model.Skills.Actions;

namespace Zaltanix.Zombies.Model.Combat.Damage
{
    public interface IDamageable
    {
        float ApplyDamage(ITargeteable source, float damage);
    }
}
