/*
 * One combat log record: its id, context, attack or defence type, victory flag, rival, and an int
 * time used to sort entries.
 */
namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public class CombatLogEntry
    {
        public string id;
        public string context;
        public ETypeFilter type;
        public bool victory;
        public string rival;
        public int time;

        public string Id => id;
    }
}
