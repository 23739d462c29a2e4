/*
 * Static improvement template. RoomImprovement.Factory uses name to pick the subclass.
 * RoomImprovement.At indexes each array by level. The arrays start empty, so every stat reads as 0
 * or null until data fills them.
 */
using Zaltanix.Zombies.Model.Combat.Damage;

namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class RoomImprovementStaticModel
    {
        public string id;
        public string name;
        public string type;
        public RoomImprovement.EImprovementType improvement_type;
        public RoomImprovement.EPosition position;
        public EAttackType attack_type;
        public int[] hp = new int[0];
        public int[] damage = new int[0];
        public float[] attack_duration = new float[0];
        public float[] range_of_sight = new float[0];
        public float[] range_of_attack = new float[0];
        public string[] build_resource = new string[0];
        public int[] build_cost = new int[0];
    }
}
