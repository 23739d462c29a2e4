/*
 * Shows a cannon improvement with attackAsCycle turned on before handing the model to the base
 * improvement view; other model types are ignored.
 */
using Zaltanix.Zombies.Gameplay.Projectiles;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Rooms.Improvements{
    public class CannonImprovementView : RoomImprovementView {
        protected override void Show(RoomImprovement model) {
            if (!(model is CannonImprovement)) return;
            attackAsCycle = true;
            base.Show(model);
        }
    }
}
