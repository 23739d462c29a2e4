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
            var orchardModel = model as Orchard;
            if (orchardModel == null)
            {
                return;
            }

            base.Show(model);
        }
    }
}
