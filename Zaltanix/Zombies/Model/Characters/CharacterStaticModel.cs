/*
 * Static template data for a character: descriptive text fields, rarity, role, attack type, and
 * arrays of level-up quantities and stats.
 */
using Zaltanix.Zombies.Model.Combat.Damage;

namespace Zaltanix.Zombies.Model.Characters
{
    public class CharacterStaticModel
    {
        /// <summary>
        /// RoomModel.GetWorker compares Character.Role with ERole.Worker when it picks a room's
        /// workers.
        /// </summary>
        public enum ERole
        {
            Fighter,
            Worker
        }

        public string id;
        public string name;
        public string level_up_item;
        public string game_tip;
        public string description;
        public string portrait;
        public string skill;
        public int rarity;
        public int role;
        public EAttackType attack_type;
        /// <summary>
        /// Every array starts empty rather than null, so reading its Length is valid before any
        /// data fills it.
        /// </summary>
        public int[] level_up_quantity = new int[0];
        public int[] HP = new int[0];
        public int[] Damage = new int[0];
        public float[] AttackSpeed = new float[0];
        public float[] MovementSpeed = new float[0];
        public float[] AbilityPower = new float[0];
        public float[] production_boost_factor = new float[0];
    }
}
