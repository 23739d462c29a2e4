/*
 * RoomImprovement.Factory builds this subtype when the template name is barbed_wire; it adds
 * nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class BarbedWireImprovement : RoomImprovement
    {
        public BarbedWireImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {
        }
    }
}
