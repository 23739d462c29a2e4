/*
 * Squad data: an id and member character ids, which start empty.
 */
namespace Zaltanix.Zombies.Model.Squads
{
    public class SquadDynamicModel
    {
        public string id;
        public string[] characterIds = new string[0];
    }
}
