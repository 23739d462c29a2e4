using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;

namespace Zaltanix.Zombies.Controllers.Rooms
{
	/// <summary>
	/// Controller for RoomInfoOverlay
	/// </summary>
	public class RoomInfoOverlayController : MonoController<RoomModel, RoomInfoOverlayView>
    {
    }
}
