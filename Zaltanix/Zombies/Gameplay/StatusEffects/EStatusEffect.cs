/*
 * Lists the kinds of status effect; ReducedMovement is the only member.
 */
namespace Zaltanix.Zombies.Gameplay.StatusEffects
{
    public enum EStatusEffect
    {
        ReducedMovement
    }
}
