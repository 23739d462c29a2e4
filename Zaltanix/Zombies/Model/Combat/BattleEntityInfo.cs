/*
 * Carries a battle entity's level, its maximum health and its target Transform.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Model.Combat
{
    public class BattleEntityInfo
    {
        public int Level { get; set; }
        public float MaximumHealth { get; set; }
        public Transform Target { get; set; }
    }
}
