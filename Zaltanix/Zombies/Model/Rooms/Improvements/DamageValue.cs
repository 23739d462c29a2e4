/*
 * Wraps an integer damage amount; RoomImprovement.GetDamage returns a new one per call.
 */
namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class DamageValue
    {
        public int Amount;
    }
}
