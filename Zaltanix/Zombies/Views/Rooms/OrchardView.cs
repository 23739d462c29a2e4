/*
 * Displays a room only when its model is an Orchard and skips the base display otherwise. Unity
 * keeps a ResourcesCombinedProduction component on the same object.
 */
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Utils.Behaviours.Rooms;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Views.Rooms
{
    [RequireComponent(typeof(ResourcesCombinedProduction))]
    public class OrchardView : RoomView
    {
        protected override void Show(RoomModel model)
        {
            if (!(model is Orchard))
            {
                return;
            }

            base.Show(model);
        }
    }
}
