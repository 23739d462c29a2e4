using System.Linq;
using zaltanix.buildings;

namespace zaltanix.rooms
{
    public static class RoomOperations
    {
        // A room produces at its rate, raised by the boost factor of each worker in it.
        public static int ProduceResourcesClient( BuildingsController controller, string buildingId, Worker[] workers )
        {
            // Null slots are skipped. Factors 0.5 and 0.25 give a multiplier of 1.75, and no
            // workers gives 1.
            return controller.Produce( buildingId, 1f + workers.Where( w => w != null ).Sum( w => w.productionBoostFactor ) );
        }

        // A combined room produces only through its workers: each one at the room's rate, raised by its own factor.
        public static int ProduceResourcesCombinedClient( BuildingsController controller, string buildingId, Worker[] workers )
        {
            // Here no workers gives 0, and workers with factors 0.5 and 0 give 2.5.
            return controller.Produce( buildingId, workers.Where( w => w != null ).Sum( w => 1f + w.productionBoostFactor ) );
        }
    }
}
