/*
 * Pooled controller of improvement widget views that exposes itself as a GenericPooledController
 * through pool.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Views.Rooms.Improvements;

namespace Zaltanix.Zombies.Controllers.Rooms.Improvements
{
    public class RoomImprovementViewController : PooledController<RoomImprovement, RoomImprovementWidgetView>
    {
        public GenericPooledController pool => this;
    }
}
