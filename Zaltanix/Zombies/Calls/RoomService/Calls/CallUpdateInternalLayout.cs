/*
 * Request data pairing a RoomModel with an array of improvements and an integer Time.
 */
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.RoomService.Calls
{
    public class CallUpdateInternalLayout : CallBase
    {
        public RoomModel RoomModel;
        public RoomImprovement[] Improvements;
        public int Time;
    }
}
