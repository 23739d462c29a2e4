/*
 * Static room template. width and height default to 1, giving a 2x2 improvement grid and one
 * sector; improvements names each slot's preferred template id.
 */
namespace Zaltanix.Zombies.Model.Rooms
{
    public class RoomStaticModel
    {
        public string id;
        public string type;
        public string building_static_id;
        public string main_improvement;
        public string[] improvements = new string[0];
        public string[] initial_improvements = new string[0];
        public int width = 1;
        public int height = 1;
    }
}
