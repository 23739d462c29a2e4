/*
 * Request data carrying a full list of worker characters and an integer Time.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Characters;
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.RoomService.Calls
{
    public class CallUpdateWorkers : CallBase
    {
        public List<Character> Workers;
        public int Time;
    }
}
