/*
 * Request data for creating at grid cell X, Y. It carries an Id, static and building ids, a Time,
 * a main improvement and a list of initial improvements.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.RoomService.Calls
{
    public class CallCreate : CallBase
    {
        public string Id;
        public string StaticId;
        public string BuildingId;
        public int X;
        public int Y;
        public int Time;
        public RoomImprovementDynamicModel MainImprovement;
        public List<RoomImprovementDynamicModel> InitialImprovements;
    }
}
