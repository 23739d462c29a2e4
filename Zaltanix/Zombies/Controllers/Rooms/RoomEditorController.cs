using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;

namespace Zaltanix.Zombies.Controllers.Rooms
{
	/// <summary>
	/// Controller for RoomEditor
	/// </summary>
	public class RoomEditorController : PooledController<RoomEditor, RoomEditorView>
    {
    }
}
