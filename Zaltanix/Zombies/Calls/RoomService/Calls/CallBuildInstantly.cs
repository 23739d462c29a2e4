/*
 * Same Id and Time fields as CallBuild, kept as a separate request type.
 */
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.RoomService.Calls
{
    public class CallBuildInstantly : CallBase
    {
        public string Id;
        public int Time;
    }
}
