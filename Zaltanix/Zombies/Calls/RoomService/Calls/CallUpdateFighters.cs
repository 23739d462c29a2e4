/*
 * Request data carrying a full list of fighter characters and an integer Time.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Characters;
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.RoomService.Calls
{
    public class CallUpdateFighters : CallBase
    {
        public List<Character> Fighters;
        public int Time;
    }
}
