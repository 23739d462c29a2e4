/*
 * RoomImprovement.Factory builds this subtype when the template name is cannon; it adds nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class CannonImprovement : RoomImprovement
    {
        public CannonImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {
        }
    }
}
