/*
 * Presents a fake crate improvement that can appear as a plain fake crate, as a decoy, or as
 * rubbish with a clown once destroyed. Show resets it to the fake crate, and SetAsDecoy swaps in
 * the decoy look. Kill switches to the destroyed look and shuts off collisions and statuses.
 */
using Zaltanix.Zombies.Model.Rooms.Improvements;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Rooms.Improvements {
    public class FakeCrateImprovementView : RoomImprovementView {
        public GameObject DecoyCrateObj;
        public GameObject FakeCrateObj;
        public GameObject FakeCrateRubbishObj;
        public GameObject CrazyClownObj;

        protected override void Show(RoomImprovement model) {
            if (!(model is FakeCrateImprovement)) return;
            base.Show(model);

            // Set after base.Show, so each showing starts from the fake crate look, even after an
            // earlier Kill or SetAsDecoy.
            DecoyCrateObj.SetActive(false);
            FakeCrateObj.SetActive(true);
            CrazyClownObj.SetActive(false);
            FakeCrateRubbishObj.SetActive(false);
        }

        public void SetAsDecoy() {
            Debug.Log("Setting fake warehouse " + roomView.Model.Id + " as decoy!");
            DecoyCrateObj.SetActive(true);
            FakeCrateObj.SetActive(false);
        }

        /// <summary>
        /// Only copies the health component's current points into the model; nothing else reacts to
        /// the hit here.
        /// </summary>
        public override void OnReceiveDamage(Transform source) {
            Model.HealthPoints = Health.HealthPoints;
        }

        public override void Kill() {
            DecoyCrateObj.SetActive(false);
            FakeCrateObj.SetActive(false);
            FakeCrateRubbishObj.SetActive(true);
            CrazyClownObj.SetActive(true);

            DisableCollisions();
            StatusEffect.CancelAllStatus();
        }
    }
}
