/*
 * Holds the current battle model, marks it started and announces it on the global message bus. It
 * also derives the plundered total from rooms flagged as plundered. Until StartBattle runs, the
 * queries answer as if there were no battle: not paused and zero materials.
 */
using System.Linq;
using Zaltanix.Kernel;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.States.Events;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Battle
{
    // The battle in the base shown: its state and the materials its warehouses give when plundered.
    public class BattleController
    {
        [Inject] private IMessageBusGlobalSubscriber _messageBus;
        [Inject] private BaseCampController _baseCampController;

        public BattleModel Battle { get; private set; }

        public void StartBattle(BattleModel battle)
        {
            Battle = battle;
            battle.started.Value = true;
            _messageBus.Notify(new BattleStartedEvent());
        }

        public bool IsBattlePaused()
        {
            return Battle != null && Battle.paused.Value;
        }

        public void UpdateBattleResult()
        {
            // Recomputed from scratch on every call by summing the stored amount of each plundered
            // room in the shown base. For example, plundered rooms holding 30 and none (no entry)
            // give 30.
            if (Battle != null)
                Battle.plunderedMaterials.Value = _baseCampController.View.Model.Where(r => r.hasBeenPlundered).Sum(r => GetWarehouseMaterialAmount(r.Id));
        }

        public int GetWarehouseMaterialAmount(string roomId)
        {
            return Battle != null && Battle.warehouseMaterials.TryGetValue(roomId, out int amount) ? amount : 0;
        }
    }
}
