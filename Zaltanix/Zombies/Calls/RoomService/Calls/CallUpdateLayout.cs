/*
 * Request data listing the room dynamic models to move, with an integer Time.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Rooms;
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.RoomService.Calls
{
    public class CallUpdateLayout : CallBase
    {
        public int Time;
        public List<RoomDynamicModel> RoomsToMove;
    }
}
