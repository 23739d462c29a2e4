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
            var junkyardModel = model as Junkyard;
            if (junkyardModel == null)
            {
                return;
            }

            base.Show(model);
        }
    }
}
