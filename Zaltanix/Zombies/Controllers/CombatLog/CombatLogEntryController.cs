/*
 * Takes combat log entry views from one pool and gives them back. No record of shown views is
 * kept, so each view must be returned through FreeView by its caller.
 */
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.CombatLog.Systems;
using Zaltanix.Zombies.Views.CombatLog;
using Zenject;

namespace Zaltanix.Zombies.Controllers.CombatLog
{
    public class CombatLogEntryController
    {
        [Inject(Id = "combatLogEntries")] private ObjectPool _pool;

        public CombatLogEntryView Show(CombatLogEntry entry)
        {
            var view = _pool.Provide().GetComponent<CombatLogEntryView>();
            view.UpdateView(entry);
            return view;
        }

        public void FreeView(CombatLogEntryView view)
        {
            _pool.Free(view.gameObject);
        }
    }
}
