/*
 * Production variant whose Produce step asks the inherited roomSystem for combined production for
 * the room id and returns its result.
 */
namespace Zaltanix.Zombies.Utils.Behaviours.Rooms
{
    public class ResourcesCombinedProduction : ResourcesProduction
    {
        protected override int Produce(string roomId)
        {
            return roomSystem.ProduceResourcesCombined(roomId);
        }
    }
}
