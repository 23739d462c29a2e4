/*
 * Filters the stored entries by type and, when the context is not empty, by context. It returns
 * them newest first as a new list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public class CombatLogSystem : ICombatLogSystem
    {
        public List< CombatLogEntry > entries = new List< CombatLogEntry >();

        public IEnumerable< CombatLogEntry > FindEntries( string context, EVictoryFilter victoryFilter, ETypeFilter typeFilter )
        {
            // Entries with times 5, 9 and 2 come back in the order 9, 5, 2.
            return entries.Where( e => e.type == typeFilter && ( string.IsNullOrEmpty( context ) || e.context == context ) )
                          .OrderByDescending( e => e.time )
                          .ToList();
        }
    }
}
