/*
 * Attack kinds used by character and improvement templates; NONE is the default value.
 */
namespace Zaltanix.Zombies.Model.Combat.Damage
{
    public enum EAttackType
    {
        NONE,
        MELEE,
        RANGED,
        TRAP
    }
}
