/*
 * Type of a combat log entry, Defense or Attack, which also serves as the search filter.
 */
namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public enum ETypeFilter
    {
        Defense,
        Attack
    }
}
