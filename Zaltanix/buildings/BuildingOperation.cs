/*
 * Name and error code of the last building operation; errorCode stays 0 when every check passed.
 */
namespace zaltanix.buildings
{
    public class BuildingOperation
    {
        public const int LevelRequired = 2, QuantityReached = 3, NotEnoughResources = 4, NoWorker = 5, Busy = 6, NotFinished = 7, NotBuilding = 8;

        public string name;
        public int errorCode;
    }
}
