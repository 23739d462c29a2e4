/*
 * Limits the view to MachinegunImprovement models and turns on attackAsCycle before the base
 * improvement view shows them.
 */
using Zaltanix.Zombies.Gameplay.Factories;
using Zaltanix.Zombies.Gameplay.Projectiles;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Rooms.Improvements{
    public class MachinegunImprovementView : RoomImprovementView {
        protected override void Show(RoomImprovement model) {
            if (!(model is MachinegunImprovement)) return;
            attackAsCycle = true;
            base.Show(model);
        }
    }
}
