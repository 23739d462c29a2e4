using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using UnityEngine;

namespace Zaltanix.Zombies.Controllers.Rooms
{
    /// <summary>
    /// Controller for a generic RoomBuilder
    /// </summary>
    public class RoomBuilderController : MonoController<RoomBuilder, RoomBuilderView>
    {
        
    }
}
