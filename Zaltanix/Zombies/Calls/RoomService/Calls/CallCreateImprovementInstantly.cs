/*
 * Same fields as CallCreateImprovement, as a separate type: a RoomModel, Index, cell X, Y, Time
 * and orientation.
 */
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.RoomService.Calls
{
    public class CallCreateImprovementInstantly : CallBase
    {
        public string Id;
        public RoomModel RoomModel;
        public int Index;
        public int X;
        public int Y;
        public int Time;
        public RoomImprovement.EOrientation Orientation;
    }
}
