/*
 * Like the finish request, plus an IsFree flag next to Id and Time.
 */
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.RoomService.Calls
{
    public class CallFinishInstantly : CallBase
    {
        public string Id;
        public int Time;
        public bool IsFree;
    }
}
