/*
 * Shows or hides a room's "resources produced" indicator. ProduceResources asks the injected
 * RoomSystem, through the overridable Produce, for an amount keyed by this object's RoomView model
 * id. SetForceProduced can keep the indicator on regardless of that amount, and Clean resets both.
 */
using UnityEngine;
using Zaltanix.Zombies.Systems.Rooms;
using Zaltanix.Zombies.Views.Rooms;
using Zenject;

namespace Zaltanix.Zombies.Utils.Behaviours.Rooms
{
    public class ResourcesProduction : MonoBehaviour
    {
        public GameObject producedIndicator;

        [Inject] protected RoomSystem roomSystem;

        private bool _forceProduced;
        private int _produced;

        public void ProduceResources()
        {
            _produced = Produce(GetComponent<RoomView>().Model.Id);
            Refresh();
        }

        protected virtual int Produce(string roomId)
        {
            return roomSystem.ProduceResources(roomId);
        }

        public void SetForceProduced(bool forced)
        {
            _forceProduced = forced;
            Refresh();
        }

        public void Clean()
        {
            _produced = 0;
            SetForceProduced(false);
        }

        private void Refresh()
        {
            // On while forced or while the last produced amount is positive; e.g. produced 0 and
            // not forced hides it, produced 3 shows it.
            producedIndicator.SetActive(_forceProduced || _produced > 0);
        }
    }
}
