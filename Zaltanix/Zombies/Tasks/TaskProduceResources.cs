/*
 * Triggers resource production for the rooms of the base camp. It walks the room models held by
 * the base camp view and looks up each room's view through the room controller. Production is
 * asked for only on rooms whose view has a ResourcesProduction component.
 */
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Utils.Behaviours.Rooms;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskProduceResources : Task
    {
        [Inject] private BaseCampController _baseCampController;
        [Inject] private RoomController _roomController;

        protected override void DoStart()
        {
            base.DoStart();

            foreach (var roomModel in _baseCampController.View.Model)
            {
                var roomView = _roomController.FindView(roomModel);
                var resourcesProduction = roomView.GetComponent<ResourcesProduction>();
                // Rooms without a ResourcesProduction component are skipped without notice.
                if (resourcesProduction != null)
                {
                    resourcesProduction.ProduceResources();
                }
            }
        }
    }   
}
