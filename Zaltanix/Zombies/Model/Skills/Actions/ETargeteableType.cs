/*
 * Targetable kinds: RoomImprovement, followed by a Max member.
 */
namespace Zaltanix.Zombies.Model.Skills.Actions
{
    public enum ETargeteableType
    {
        RoomImprovement,
        Max
    }
}
