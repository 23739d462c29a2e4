/*
 * Shows a room view only for FakeWarehouse models, passing them to the base RoomView display and
 * ignoring any other model type.
 */
using Zaltanix.Zombies.Model.Rooms;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Rooms {
    public class FakeWarehouseView : RoomView {
        protected override void Show(RoomModel model) {
            var fakeWarehouse = model as FakeWarehouse;
            if (fakeWarehouse == null) return;
            
            base.Show(model);
        }
    }
}
