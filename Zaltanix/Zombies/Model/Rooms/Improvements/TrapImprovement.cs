/*
 * RoomImprovement.Factory builds this subtype when the template name is trap; it adds nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class TrapImprovement : RoomImprovement
    {
        public TrapImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {
        }
    }
}
