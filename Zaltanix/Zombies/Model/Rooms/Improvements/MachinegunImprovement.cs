/*
 * RoomImprovement.Factory builds this subtype when the template name is machinegun; it adds
 * nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class MachinegunImprovement : RoomImprovement
    {
        public MachinegunImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {
        }
    }
}
