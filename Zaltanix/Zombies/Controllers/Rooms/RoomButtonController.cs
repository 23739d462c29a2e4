using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;

namespace Zaltanix.Zombies.Controllers.Rooms
{
	/// <summary>
	/// Controller for a room button
	/// </summary>
	public class RoomButtonController : PooledByTypeController
    {
    }
}
