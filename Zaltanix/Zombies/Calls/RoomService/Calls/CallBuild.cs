/*
 * Request data for the build call: an Id string and an integer Time.
 */
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.RoomService.Calls
{
    public class CallBuild : CallBase
    {
        public string Id;
        public int Time;
    }
}
