/*
 * Victory filter enum passed to FindEntries; it has the single value None.
 */
namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public enum EVictoryFilter
    {
        None
    }
}
