/*
 * Restricts the base room display to Headquarters models; other model types return without being
 * shown.
 */
using Zaltanix.Zombies.Model.Rooms;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Rooms {
    public class HeadquartersView : RoomView {
        protected override void Show(RoomModel model) {
            if (!(model is Headquarters)) return;

            base.Show(model);
        }
    }
}
