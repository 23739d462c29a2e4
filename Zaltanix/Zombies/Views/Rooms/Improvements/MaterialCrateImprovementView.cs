/*
 * Shows a material crate improvement and turns its destruction into a plunder of the room's
 * warehouse. Show puts up the intact crate. Kill swaps to rubbish, disables collisions and cancels
 * statuses. Only while the battle is not paused does Kill also run DoPlunder, which flags the
 * room, deselects it, plays two effects, notifies the gameplay menu and recomputes the battle
 * result.
 */
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.UI.Menus;
using UnityEngine;
using Zenject;
using zaltanix.ui;

namespace Zaltanix.Zombies.Views.Rooms.Improvements {
    public class MaterialCrateImprovementView : RoomImprovementView {
        #region Injected Fields

        [Inject] protected MenuProvider _menuProvider;

        #endregion


        [Inject] private BattleController _battleController;

        public GameObject CrateObj;
        public GameObject CrateRubbishObj;

        protected override void Show(RoomImprovement model) {
            if (!(model is MaterialCrateImprovement)) return;

            base.Show(model);

            CrateObj.SetActive(true);
            CrateRubbishObj.SetActive(false);
        }

        /// <summary>
        /// Keeps the model's HealthPoints in step with the health component after each hit.
        /// </summary>
        public override void OnReceiveDamage(Transform source) {
            Model.HealthPoints = Health.HealthPoints;
        }

        public override void Kill() {
            // A kill during a paused battle still shows the rubbish, but leaves the room
            // unplundered and the battle result unchanged.
            if (!_battleController.IsBattlePaused()) DoPlunder();
            CrateObj.SetActive(false);
            CrateRubbishObj.SetActive(true);

            DisableCollisions();
            StatusEffect.CancelAllStatus();
        }

        private void DoPlunder() {
            roomView.Model.hasBeenPlundered = true;
            roomView.Deselect();

            fxSystem.Play("FX_DestroyWarehouseMaterials", transform.position);
            fxSystem.Play("FX_SurpriseBox", transform.position);

            // The gameplay menu is fetched by its name and type at the moment of plunder rather
            // than held in a field.
            _menuProvider.GetMenuNow<GameplayMenu>("UI_GameplayMenu").OnWarehousePlundered(roomView);

            // The result is recomputed before the plunder amount is read; that amount is only
            // logged here.
            _battleController.UpdateBattleResult();
            var plunder = _battleController.GetWarehouseMaterialAmount(roomView.Model.Id);
            Debug.Log("Plunder amount: " + plunder);
        }
    }
}
