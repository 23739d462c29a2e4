using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;

/// <summary>
/// Controller for RoomBuildingInfo
/// </summary>
public class RoomBuildingInfoController : PooledController<RoomModel, RoomBuildingInfoView>
{
}
