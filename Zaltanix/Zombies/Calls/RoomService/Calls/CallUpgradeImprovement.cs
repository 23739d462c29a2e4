/*
 * Request data carrying one improvement to upgrade and an integer Time.
 */
using Zaltanix.Zombies.Model.Rooms.Improvements;
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.RoomService.Calls
{
    public class CallUpgradeImprovement : CallBase
    {
        public RoomImprovement Improvement;
        public int Time;
    }
}
