/*
 * RoomImprovement.Factory builds this subtype when the template name is fakeCrate; it adds
 * nothing.
 */
namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class FakeCrateImprovement : RoomImprovement
    {
        public FakeCrateImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {
        }
    }
}
