/*
 * Per-instance room state: ids, grid position, level, owning building id and main improvement id.
 */
namespace Zaltanix.Zombies.Model.Rooms
{
    public class RoomDynamicModel
    {
        public string id;
        public string templateId;
        public int x;
        public int y;
        public int level;
        public string building_id;
        public string main_improvement;
    }
}
