/*
 * RoomImprovement.Factory builds this subtype when the template name is grenade_launcher; it adds
 * no behavior.
 */
namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class GrenadeLauncherImprovement : RoomImprovement
    {
        public GrenadeLauncherImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {
        }
    }
}
