/*
 * Per-instance improvement state; x and y default to -1, which RoomModel's grid bounds check
 * rejects, so an improvement stays off the grid until it gets real coordinates.
 */
namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class RoomImprovementDynamicModel
    {
        public string id;
        public string templateId;
        public int level;
        public string room_id;
        public int index;
        public int x = -1;
        public int y = -1;
        public RoomImprovement.EOrientation orientation;
    }
}
