/*
 * Shows a room view only when the model is a FlameRoom; other models are ignored.
 */
using Zaltanix.Zombies.Model.Rooms;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Rooms {
    public class FlameRoomView : RoomView {
        protected override void Show(RoomModel model) {
            if (!(model is FlameRoom)) return;

            base.Show(model);
        }
    }
}
