/*
 * Shows a flamethrower improvement whose splash attack performer, found among its children, is
 * configured from the model before the base view shows it. Damage spreads 50% either side of
 * DamageAmount, duration and range are copied from the model, and the number of damage intervals
 * comes from RangeOfSight.
 */
using Zaltanix.Zombies.Gameplay.Factories;
using Zaltanix.Zombies.Gameplay.Items.Weapons;
using Zaltanix.Zombies.Gameplay.Projectiles;
using Zaltanix.Zombies.Model.Events;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.States.Commands;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Data;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Views.Rooms.Improvements {
    public class FlameThrowerImprovementView : RoomImprovementView {
        private SplashAreaAttackPerformer _attackPerformer;

        protected override void Show(RoomImprovement model) {
            if (!(model is FlameThrowerImprovement)) return;
            this.attackAsCycle = true;
            SetupAttackPerformer(model);
            base.Show(model);
        }

        private void SetupAttackPerformer(RoomImprovement model) {
            _attackPerformer = GetComponentInChildren<SplashAreaAttackPerformer>();

            // When the performer is missing, the error is logged and Show still goes on to
            // base.Show with nothing configured.
            if (_attackPerformer == null) {
                Debug.LogError("Missing splash area attack performer in Flame Thrower");
                return;
            }

            // 1. Setup damage scale
            _attackPerformer.minDamage = Mathf.FloorToInt(model.DamageAmount * (1 - 0.5f));
            // Both bounds are floored: a DamageAmount of 15 gives minDamage 7 (from 7.5) and
            // maxDamage 22 (from 22.5).
            _attackPerformer.maxDamage = Mathf.FloorToInt(model.DamageAmount * (1 + 0.5f));
            // damageIntervals is taken from RangeOfSight and floored, e.g. 3.9 becomes 3.
            _attackPerformer.damageIntervals = Mathf.FloorToInt(model.RangeOfSight);

            // 2. Setup duration
            _attackPerformer.duration = model.AttackDuration;

            // 3. Setup range
            _attackPerformer.range = model.RangeOfAttack;

            _attackPerformer.Initialize();
        }
    }
}
