/*
 * Defines searching combat log entries by context, victory filter and type filter.
 */
using System.Collections.Generic;

namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public interface ICombatLogSystem
    {
        IEnumerable< CombatLogEntry > FindEntries( string context, EVictoryFilter victoryFilter, ETypeFilter typeFilter );
    }
}
