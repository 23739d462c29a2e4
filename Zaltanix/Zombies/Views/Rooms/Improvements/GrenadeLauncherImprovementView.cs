/*
 * Shows a grenade launcher improvement by turning on attackAsCycle and deferring to the base
 * improvement view; models of other types return without showing anything.
 */
using Zaltanix.Zombies.Gameplay.Projectiles;
using Zaltanix.Zombies.Model.Events;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.States.Commands;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Data;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Views.Rooms.Improvements {
    public class GrenadeLauncherImprovementView : RoomImprovementView {
        protected override void Show(RoomImprovement model) {
            if (!(model is GrenadeLauncherImprovement)) return;
            attackAsCycle = true;
            base.Show(model);
        }
    }
}
