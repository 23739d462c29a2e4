/*
 * Displays a room only when its model is a Junkyard and skips the base display for any other
 * model. Unity keeps a ResourcesProduction component on the same object.
 */
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Utils.Behaviours.Rooms;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Views.Rooms
{
    [RequireComponent(typeof(ResourcesProduction))]
    public class JunkyardView : RoomView
    {
        protected override void Show(RoomModel model)
        {
            if (!(model is Junkyard))
            {
                return;
            }

            base.Show(model);
        }
    }
}
