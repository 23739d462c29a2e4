/*
 * RoomImprovement.Factory builds this subtype when the template name is materialCrate; it adds no
 * behavior.
 */
namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class MaterialCrateImprovement : RoomImprovement
    {
        public MaterialCrateImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {
        }
    }
}
