/*
 * Combines a character's static template, its saved per-character data and its leveling costs to
 * expose stats for any level, plus a health value that observers can watch. Each per-level stat
 * reads a template array through At, which clamps the level into the array's range. Level comes
 * from the saved data, so current-level properties such as damage and capacity change when that
 * data does. Health is the only mutable combat value and is pushed to subscribers through a
 * reactive property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Combat.Damage;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Skills;
using zaltanix.corebase;

namespace Zaltanix.Zombies.Model.Characters
{
    public class Character : zaltanix.core.model.character.Character, IEntity
    {
        public enum ERarity
        {
            Common,
            Rare,
            Epic,
            Legendary
        }

        private readonly CharacterDynamicModel _data;
        private readonly Leveling _leveling;
        private readonly ReactiveProperty<float> _healthPoints = new ReactiveProperty<float>();

        public Character(CharacterStaticModel template, CharacterDynamicModel data, Leveling leveling, Dictionary<string, Inventory> inventories)
        {
            Template = template;
            _data = data;
            _leveling = leveling;
            // Health starts full for the level at construction time. A later level change does not
            // refill it.
            _healthPoints.Value = HealthPointsCapacity;
        }

        public string Id => _data.id;
        public CharacterStaticModel Template { get; }
        public Faction Faction { get; set; }
        public override int Level => _data.level;
        /// <summary>
        /// The highest level equals the number of fragment-cost entries in the template.
        /// </summary>
        public int MaxLevel => Template.level_up_quantity.Length;
        public CharacterStaticModel.ERole Role => (CharacterStaticModel.ERole)Template.role;
        /// <summary>
        /// A null id is treated as not the leader rather than throwing.
        /// </summary>
        public bool IsLeader => Id != null && Id.StartsWith("MAIN_PLAYER");
        public Skill Skill { get; set; }
        public EAttackType AttackType => Template.attack_type;
        public RoomModel AssignedRoom { get; set; }
        public string LevelUpItem => Template.level_up_item;
        /// <summary>
        /// At the last level or beyond, clamping keeps returning the final entry of the cost array.
        /// </summary>
        public int FragmentsRequired => At(Template.level_up_quantity, Level);
        public int ResourcesRequired => At(_leveling.cost, Level);
        public string ResourcesTypeRequired => _leveling.resource;

        public float HealthPoints
        {
            get => _healthPoints.Value;
            set => _healthPoints.Value = value;
        }

        public float HealthPointsCapacity => GetHealthPointsCapacity(Level);
        public int DamageAmount => GetDamageAmount(Level);
        public float Dps => GetDps(Level);
        public float AttackDuration => GetAttackDuration(Level);
        public float ProductionBoostFactor => GetProductionBoostFactor(Level);

        public int GetHealthPointsCapacity(int level) => At(Template.HP, level);
        public int GetDamageAmount(int level) => At(Template.Damage, level);
        /// <summary>
        /// Attack duration is read from the AttackSpeed array, so damage 10 with a value of 0.5
        /// gives 20 per second. A zero entry yields infinity, or NaN when damage is also zero.
        /// </summary>
        public float GetDps(int level) => GetDamageAmount(level) / GetAttackDuration(level);
        public float GetAttackDuration(int level) => At(Template.AttackSpeed, level);
        public float GetMovementSpeed(int level) => At(Template.MovementSpeed, level);
        public float GetAttackSpeed(int level) => At(Template.AttackSpeed, level);
        public float GetAbilityPower(int level) => At(Template.AbilityPower, level);
        public float GetProductionBoostFactor(int level) => At(Template.production_boost_factor, level);

        /// <summary>
        /// Disposing the returned handle stops further health notifications for that callback.
        /// </summary>
        public IDisposable SubscribeToHealth(Action<float> onHealthChanged)
        {
            return _healthPoints.Subscribe(onHealthChanged);
        }

        public static Color GetRarityColor(ERarity rarity)
        {
            switch (rarity)
            {
                case ERarity.Rare:
                    return new Color(0.25f, 0.55f, 1f);
                case ERarity.Epic:
                    return new Color(0.65f, 0.3f, 0.9f);
                case ERarity.Legendary:
                    return new Color(1f, 0.65f, 0.1f);
                default:
                    // Common, and any value outside the named cases, maps to white.
                    return Color.white;
            }
        }

        private static T At<T>(T[] values, int level)
        {
            // With three entries, level 5 reads index 2 and level -1 reads index 0. An empty array
            // yields the type's default, which is 0 for numbers and null for strings.
            return values.Length == 0 ? default(T) : values[Mathf.Clamp(level, 0, values.Length - 1)];
        }
    }
}
