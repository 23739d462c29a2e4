/*
 * Battle state shared by reference: reactive started, finished and paused flags, a reactive
 * plundered total, and material amounts keyed by room id.
 */
using System.Collections.Generic;
using zaltanix.corebase;

namespace Zaltanix.Zombies.Controllers.Battle
{
    public class BattleModel
    {
        public readonly ReactiveProperty<bool> started = new ReactiveProperty<bool>();
        public readonly ReactiveProperty<bool> finished = new ReactiveProperty<bool>();
        public readonly ReactiveProperty<bool> paused = new ReactiveProperty<bool>();
        public readonly ReactiveProperty<int> plunderedMaterials = new ReactiveProperty<int>();
        public readonly Dictionary<string, int> warehouseMaterials = new Dictionary<string, int>();
    }
}
