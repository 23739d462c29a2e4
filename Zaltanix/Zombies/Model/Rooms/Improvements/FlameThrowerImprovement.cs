/*
 * RoomImprovement.Factory builds this subtype when the template name is flame_thrower; it adds no
 * behavior.
 */
namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class FlameThrowerImprovement : RoomImprovement
    {
        public FlameThrowerImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {
        }
    }
}
