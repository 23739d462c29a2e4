/*
 * Generic pooled controller whose Initialize and FreeAllViews both release every view it has
 * handed out; it exposes itself through pool.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Controllers.Rooms
{
    public class RoomGadgetsSectorController : GenericPooledController
    {
        public GenericPooledController pool => this;

        public void Initialize()
        {
            FreeAll();
        }

        public void FreeAllViews()
        {
            FreeAll();
        }
    }
}
