/*
 * Runtime room improvement that pairs a static template with mutable per-instance data and serves
 * level-based stats from the template's arrays. A nested factory picks the concrete subclass from
 * the template name. Id, position, orientation and Level read and write straight through to the
 * dynamic model. Current health lives in a reactive property that observers reach through
 * SubscribeToHealth. Every level-based stat goes through At, which turns an out-of-range level
 * into the type's default value.
 */
using System;
using zaltanix.corebase;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Combat.Damage;
using Zenject;

namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    public class RoomImprovement : IEntity
    {
        public enum EOrientation
        {
            None,
            Left,
            Right
        }

        public enum EPosition
        {
            None,
            Ground,
            Ceiling
        }

        public enum EImprovementType
        {
            None,
            TOWER,
            Walls
        }

        /// <summary>
        /// Switches on template.name, not template.type as RoomModel.Factory does; any unmatched
        /// name yields a plain RoomImprovement. Unlike RoomModel.Factory, it does not inject the
        /// result.
        /// </summary>
        public class Factory : PlaceholderFactory<RoomImprovementStaticModel, RoomImprovementDynamicModel, RoomImprovement>
        {
            public override RoomImprovement Create(RoomImprovementStaticModel template, RoomImprovementDynamicModel data)
            {
                switch (template.name)
                {
                    case "cannon": return new CannonImprovement(template, data);
                    case "machinegun": return new MachinegunImprovement(template, data);
                    case "grenade_launcher": return new GrenadeLauncherImprovement(template, data);
                    case "flame_thrower": return new FlameThrowerImprovement(template, data);
                    case "trap": return new TrapImprovement(template, data);
                    case "barbed_wire": return new BarbedWireImprovement(template, data);
                    case "fakeCrate": return new FakeCrateImprovement(template, data);
                    case "materialCrate": return new MaterialCrateImprovement(template, data);
                    default: return new RoomImprovement(template, data);
                }
            }
        }

        /// <summary>
        /// Holds current health; SubscribeToHealth passes callbacks to this property's Subscribe.
        /// </summary>
        private readonly ReactiveProperty<float> _healthPoints = new ReactiveProperty<float>();

        public RoomImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data)
        {
            Template = template;
            Data = data;
            // Health starts at capacity for the level held in data at construction, and a later
            // Level change does not refill it. Example: hp = [100, 150] with data.level 1 starts
            // at 150.
            _healthPoints.Value = HealthPointsCapacity;
        }

        public RoomImprovementStaticModel Template { get; }
        public RoomImprovementDynamicModel Data { get; }
        public string TemplateId => Template.id;
        public EImprovementType Type => Template.improvement_type;
        public EPosition Position => Template.position;
        public EAttackType AttackType => Template.attack_type;
        public Faction Faction { get; set; }

        /// <summary>
        /// These accessors edit the shared RoomImprovementDynamicModel instance directly, so
        /// RoomModel's RegisterImprovement writes the slot index through Index.
        /// </summary>
        public string Id { get => Data.id; set => Data.id = value; }
        public string RoomId { get => Data.room_id; set => Data.room_id = value; }
        public int Index { get => Data.index; set => Data.index = value; }
        public int X { get => Data.x; set => Data.x = value; }
        public int Y { get => Data.y; set => Data.y = value; }
        public EOrientation Orientation { get => Data.orientation; set => Data.orientation = value; }
        public int Level { get => Data.level; set => Data.level = value; }

        public float HealthPoints { get => _healthPoints.Value; set => _healthPoints.Value = value; }
        /// <summary>
        /// These current-level stats are recomputed from the template on every read.
        /// </summary>
        public float HealthPointsCapacity => At(Template.hp, Level);
        public int DamageAmount => GetDamage(Level).Amount;
        public float AttackDuration => GetAttackDuration(Level);
        public float RangeOfSight => GetRangeOfSight(Level);
        public float RangeOfAttack => GetRangeOfAttack(Level);

        public float GetAttackDuration(int level) => At(Template.attack_duration, level);
        public float GetRangeOfAttack(int level) => At(Template.range_of_attack, level);
        public float GetRangeOfSight(int level) => At(Template.range_of_sight, level);
        public DamageValue GetDamage(int level) => new DamageValue { Amount = At(Template.damage, level) };
        public string GetBuildResourceId(int level) => At(Template.build_resource, level);
        public int GetBuildCost(int level) => At(Template.build_cost, level);

        public IDisposable SubscribeToHealth(Action<float> onHealthChanged) => _healthPoints.Subscribe(onHealthChanged);

        /// <summary>
        /// Returns values[level] only when 0 &lt;= level &lt; Length; otherwise default(T), which
        /// is 0 for numbers and null for strings. Example: damage = [10, 20] gives 20 at level 1,
        /// and 0 at level 2 or -1.
        /// </summary>
        private static T At<T>(T[] values, int level) => level >= 0 && level < values.Length ? values[level] : default(T);
    }
}
