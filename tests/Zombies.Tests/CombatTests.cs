/*
 * Combat scenarios run against the booted game, one per test. Each test first calls Start, which
 * boots through Game.Start and resolves the two factions. It then builds characters with Fighter
 * from scene templates and drives time with Game.Frames in steps of 0.1 s unless told otherwise.
 * It checks health, speed, pools and published events, the events being gathered through Listen
 * into one shared list. Each test ends with Game.NoErrors, which fails on any exception or error
 * in the log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Game;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Skills;
using Zaltanix.Zombies.Gameplay;
using Zaltanix.Zombies.Gameplay.AreaOfEffect;
using Zaltanix.Zombies.Gameplay.Explosions;
using Zaltanix.Zombies.Gameplay.Items.Weapons;
using Zaltanix.Zombies.Gameplay.Stats;
using Zaltanix.Zombies.Gameplay.StatusEffects;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Behaviours.Particles;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Combat;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using Zenject;
using ColorableImage = Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours.Images.ColorableImage;
using CoreCharacter = zaltanix.core.model.character.Character;
using CharacterDynamicModel = zaltanix.core.model.character.CharacterDynamicModel;
using EStat = Zaltanix.Zombies.Gameplay.Stats.CharacterStats.EStat;

namespace Zombies.Tests
{
    // Combat through the running game: prefabs are the start's templates, instantiated as the pools do; physics is
    // not simulated, so the tests send the trigger messages Unity's physics would send.
    public class CombatTests
    {
        /// <summary>
        /// Set by Start from Game.Start; every helper resolves or instantiates through it, so Start
        /// must run before any of them.
        /// </summary>
        private DiContainer _container;
        /// <summary>
        /// Resolved by id in Start; Fighter puts each character on one of the two, and the tests
        /// keep allies on _player and enemies on _rival.
        /// </summary>
        private Faction _player;
        private Faction _rival;
        /// <summary>
        /// Shared sink for every bus subscribed through Listen, in arrival order. xUnit makes a new
        /// class instance for each test, so the list starts empty each time, which C5's
        /// Assert.Empty relies on.
        /// </summary>
        private readonly List<IMessageBusEvent> _events = new List<IMessageBusEvent>();

        /// <summary>
        /// Boots until the startup tasks finish, then resolves both factions; each test calls it
        /// first.
        /// </summary>
        private void Start()
        {
            _container = Game.Start();
            _player = _container.ResolveId<Faction>("player");
            _rival = _container.ResolveId<Faction>("rival");
        }

        /// <summary>
        /// The true argument includes inactive objects, so disabled scene templates are found;
        /// First throws if no object of type T has that name.
        /// </summary>
        private static T Named<T>(string name) where T : Object => Object.FindObjectsOfType<T>(true).First(c => c.name == name);

        /// <summary>
        /// Instantiating through the container injects the copy's dependencies; the template itself
        /// is not changed.
        /// </summary>
        private T Create<T>(string template, Transform parent = null) where T : Component => _container.InstantiatePrefabForComponent<T>(Named<T>(template), parent);

        // A character built as NewOfferMenu builds one (level 0), shown by a view of the given prefab.
        private CharacterView Fighter(string prefab, string templateId, Faction faction, float x = 0f)
        {
            var templates = _container.Resolve<GameStaticModel>();
            // The id joins template id and x, for example "white_rapper1" for white_rapper at x =
            // 1, so two fighters of one template get distinct ids when placed at different x.
            var data = new CharacterDynamicModel { id = templateId + x };
            // An empty inventory map is passed and the faction is set on the model before the view
            // receives it.
            var character = new Character(templates.GetCharacter(templateId), data, templates.GetLeveling(), new Dictionary<string, zaltanix.corebase.Inventory>()) { Faction = faction };
            var view = Create<CharacterView>(prefab);
            view.transform.position = new Vector3(x, 0f, 0f);
            // The view is bound last, after positioning; health, stats, movement and the health
            // bar that the tests read all go through this view.
            view.UpdateView(character);
            return view;
        }

        /// <summary>
        /// All subscriptions feed the one _events list, so events from different buses mix; filter
        /// by type with Count or OfType.
        /// </summary>
        private void Listen<T>(IMessageBus bus) where T : IMessageBusEvent => bus.Subscribe<T>(_events.Add);

        private int Count<T>() => _events.OfType<T>().Count();

        /// <summary>
        /// Calls the area's OnTriggerEnter directly with the target's collider, the same argument a
        /// physics entry would pass.
        /// </summary>
        private static void Enter(Component area, CharacterView target) => area.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());

        /// <summary>
        /// Reads the speed that the stats push into the legs; C3, C7, C8 and C9 use it to see
        /// boosts and slows.
        /// </summary>
        private static float Speed(CharacterView view) => view.MovementController.Locomotion.movementSpeed;

        /// <summary>
        /// Single fails unless exactly one bar, inactive ones included, tracks this view's
        /// transform, so a hidden bar is still found.
        /// </summary>
        private static BattleEntityInfoView Bar(CharacterView view) => Object.FindObjectsOfType<BattleEntityInfoView>(true).Single(b => b.Model?.Target == view.transform);

        [Fact]
        public void C1_HealthTakesDamageAndHealsShowsItsBarAndPublishesEvents()
        {
            Start();
            var hero = Fighter("Character", "terminator", _player);
            var zombie = Fighter("Character", "white_rapper", _rival, 1f);
            // All three health events land in _events, so the asserts below can check both their
            // order and their count.
            Listen<Health.DamagedEvent>(hero.Health.MessageBus);
            Listen<Health.HealedEvent>(hero.Health.MessageBus);
            Listen<Health.DeathEvent>(hero.Health.MessageBus);
            // The hero's bar stays hidden at full health; bar colour follows faction, green for
            // _player and red for _rival.
            var bar = Bar(hero);
            Assert.False(bar.gameObject.activeSelf);
            Assert.Equal(Color.green, bar.bar.color);
            Assert.Equal(Color.red, Bar(zombie).bar.color);

            // The terminator starts at 100: 100 - 12 = 88, and the first damage shows the bar.
            Assert.Equal(88f, hero.Health.ApplyDamage(zombie, 12f));
            Assert.True(bar.gameObject.activeSelf);
            // The heal of 50 is capped at 100, and the HealedEvent reports only the 12 actually
            // restored.
            Assert.Equal(100f, hero.Health.ApplyHeal(hero, 50f));
            Assert.Equal(12f, _events.OfType<Health.HealedEvent>().Single().HealAmount);

            // A damage with no source returns 0, logs HEALTH_SOURCE_MISSING once and publishes no
            // DamagedEvent, as the list checked below shows.
            Assert.Equal(0f, hero.Health.ApplyDamage(null, 12f));
            Assert.Equal(1, Game.Count("HEALTH_SOURCE_MISSING"));

            // 150 against the 100 left returns 0. The event keeps the full 150, not the 100 taken.
            // The single death hides the bar and turns the locomotion off.
            Assert.Equal(0f, hero.Health.ApplyDamage(zombie, 150f));
            Assert.Equal(new[] { 12f, 150f }, _events.OfType<Health.DamagedEvent>().Select(e => e.Damage));
            Assert.Equal(1, Count<Health.DeathEvent>());
            Assert.False(bar.gameObject.activeSelf);
            Assert.False(hero.MovementController.Locomotion.enabled);
            Game.NoErrors();
        }

        [Fact]
        public void C2_DamageZoneHurtsTargetsInsideEachCycleWithAnFxOnThemUntilTheyDie()
        {
            Start();
            var owner = Fighter("Character", "terminator", _player);
            var zombie = Fighter("Character", "white_rapper", _rival, 1f);
            // Parented to its owner; the settings below spread 4 cycles over 1 s, with a damage
            // speed curve that stays at 1 throughout.
            var zone = Create<DamageAreaOfEffect>("DamageArea", owner.transform);
            zone.Duration = 1f;
            zone.Cycles = 4;
            zone.MaxDamage = 40;
            zone.DamageSpeed = AnimationCurve.Linear(0f, 1f, 1f, 1f);
            // TargetLeaves is published on the container's global bus, not on a character's own
            // bus.
            Listen<AreaOfEffect.TargetLeaves>(_container.Resolve<IMessageBus>());

            var walker = Fighter("Character", "white_rapper", _rival, 2f);
            zone.Play();
            Enter(zone, zombie);
            Enter(zone, walker);
            // Five frames of 0.1 s take the zombie from 80 to 40 and leave a burn FX on each
            // target inside.
            Game.Frames(5);
            Assert.Equal(40f, zombie.Health.HealthPoints);
            Assert.NotNull(zombie.GetComponentInChildren<OneShotFx>());
            var burn = walker.GetComponentInChildren<OneShotFx>();
            // The exit removes the walker's FX at once and returns it to the FX pool; Provide then
            // hands back that same GameObject.
            zone.SendMessage("OnTriggerExit", walker.GetComponent<Collider>());
            Assert.Null(walker.GetComponentInChildren<OneShotFx>());
            Assert.Same(burn.gameObject, _container.Resolve<OneShotFXSystem>().pool.Provide("FX_Burn"));

            // Fifteen more frames pass the 1 s duration, and the zombie is at 0. The two leaves
            // are the walker's exit and then one for the zombie, whose FX is gone as well.
            Game.Frames(15);
            Assert.Equal(0f, zombie.Health.HealthPoints);
            Assert.Equal(2, Count<AreaOfEffect.TargetLeaves>());
            Assert.Null(zombie.GetComponentInChildren<OneShotFx>());
            Game.NoErrors();
        }

        [Fact]
        public void C3_BoostAuraStacksOnTheOwnerAndOnCharactersInRangeUntilItEnds()
        {
            Start();
            var rapper = Fighter("Character", "white_rapper", _player);
            var ally = Fighter("Character", "terminator", _player, 1f);
            // Parented to the rapper, its owner, which gets the boost without entering the aura.
            var aura = Create<BoostAreaOfEffect>("BoostArea", rapper.transform);
            aura.Duration = 1f;
            aura.Cycles = 2;

            aura.Play();
            Enter(aura, ally);
            // Base speeds are 3 for white_rapper and 2 for terminator, and each is raised by half:
            // 3 × 1.5 = 4.5 and 2 × 1.5 = 3.
            Assert.Equal(4.5f, Speed(rapper));
            Assert.Equal(3f, Speed(ally));

            // 1.5 s passes the 1 s duration, and both speeds fall back to base.
            Game.Frames(15);
            Assert.Equal(3f, Speed(rapper));
            Assert.Equal(2f, Speed(ally));
            Game.NoErrors();
        }

        [Fact]
        public void C4_StatusZoneStunsAWalkingCharacterUntilItLeaves()
        {
            Start();
            var zombie = Fighter("Character", "white_rapper", _rival);
            var zone = Create<StatusAreaOfEffect>("StatusArea");
            // A 10 s zone keeps the stun on for the whole test, so only the exit can end it.
            zone.Duration = 10f;
            zone.Cycles = 1;
            zone.Play();
            // Walking toward x = 10 starts before entry, so an unchanged x afterwards shows the
            // stun rather than a character standing still.
            zombie.MovementController.Locomotion.MoveTo(new Vector3(10f, 0f, 0f));
            Game.Frames(3);

            Enter(zone, zombie);
            float x = zombie.Position.x;
            Game.Frames(3);
            Assert.Equal(x, zombie.Position.x);

            // After the exit the same move resumes and x grows again.
            zone.SendMessage("OnTriggerExit", zombie.GetComponent<Collider>());
            Game.Frames(3);
            Assert.True(zombie.Position.x > x);
            Game.NoErrors();
        }

        [Fact]
        public void C5_LegacyAttackFiresABulletThatHitsItsEnemyAndGoesBackToThePool()
        {
            Start();
            var shooter = Fighter("Character", "terminator", _player);
            var zombie = Fighter("Character", "white_rapper", _rival, 6f);
            // The 15 passed here is the amount the zombie loses below; both callbacks are left
            // empty.
            shooter.AiController.InitializeAttack(1f, 8f, true, 0, "Bullet", _player, 15f, target => { }, () => { });

            shooter.AiController.PerformAttackLegacy(zombie, 1f);
            // Single: the attack leaves exactly one bullet in the scene.
            var bullet = Object.FindObjectsOfType<Bullet>().Single();
            // One short 0.02 s frame is enough to see the bullet move out toward the zombie at x =
            // 6.
            Game.Frames(1, 0.02f);
            Assert.True(bullet.transform.position.x > 1f);

            // The shooter's own collider does no damage, and the second contact with the zombie
            // adds nothing: 80 - 15 = 65 after two contacts.
            bullet.SendMessage("OnTriggerEnter", shooter.GetComponent<Collider>());
            bullet.SendMessage("OnTriggerEnter", zombie.GetComponent<Collider>());
            bullet.SendMessage("OnTriggerEnter", zombie.GetComponent<Collider>());
            Assert.Equal(100f, shooter.Health.HealthPoints);
            Assert.Equal(65f, zombie.Health.HealthPoints);
            // Twelve frames later the bullet is back in the bullets pool, which hands out the same
            // object.
            Game.Frames(12);
            Assert.Same(bullet.gameObject, _container.ResolveId<PoolByType>("bullets").Provide("Bullet"));

            // The scene's grenade launcher fires by itself; it reaches a target 2 units away but
            // not one 5.6 units away.
            var launcher = Object.FindObjectsOfType<GrenadeLauncherImprovementView>().Single();
            // Subscribing only now means _events holds nothing but the zombie's damage from the
            // launcher.
            Listen<Health.DamagedEvent>(zombie.Health.MessageBus);
            zombie.transform.position = launcher.Position + Vector3.right * 5.6f;
            Game.Frames(25);
            Assert.Empty(_events);
            zombie.transform.position = launcher.Position + Vector3.right * 2f;
            Game.Frames(25);
            // The hit names the launcher as its source and deals 30.
            Assert.Contains(_events.OfType<Health.DamagedEvent>(), hit => hit.Source == launcher && hit.Damage == 30f);
            Game.NoErrors();
        }

        [Fact]
        public void C6_ExplosionGrowsAndAppliesItsEffectsToWhatItReaches()
        {
            Start();
            var hero = Fighter("Character", "terminator", _player);
            var zombie = Fighter("Character", "white_rapper", _rival, 1f);
            var explosion = Create<Explosion>("Explosion");
            explosion.Owner = hero;

            explosion.Play();
            // The range grows over time: three frames in, it lies between 0.1 and 0.49.
            Game.Frames(3);
            Assert.InRange(explosion.Range, 0.1f, 0.49f);
            // Reaching the zombie deals 30: 80 - 30 = 50.
            Enter(explosion, zombie);
            Assert.Equal(50f, zombie.Health.HealthPoints);

            // The hero first drops to 70, so the healing explosion's effect shows: 70 + 20 = 90,
            // with an FX on the healed hero.
            hero.Health.ApplyDamage(zombie, 30f);
            var healing = Create<Explosion>("HealingExplosion");
            healing.Owner = hero;
            healing.Play();
            Enter(healing, hero);
            Assert.Equal(90f, hero.Health.HealthPoints);
            Assert.NotNull(hero.GetComponentInChildren<OneShotFx>());
            Game.NoErrors();
        }

        [Fact]
        public void C7_StatusAppliersSlowAndRestoreMovement()
        {
            Start();
            var flamer = Fighter("Flamer", "terminator", _player);
            var zombie = Fighter("Character", "white_rapper", _rival, 1f);
            Listen<AppliedStatusEffectEvent>(_container.Resolve<IMessageBus>());
            Listen<RemovedStatusEffectEvent>(_container.Resolve<IMessageBus>());
            // The Flamer prefab carries the applier. A value of -0.5 halves the speed: 3 × 0.5 =
            // 1.5.
            var flames = flamer.GetComponent<ReducedMovementOneShotApplier>();

            flames.Apply(zombie, -0.5f);
            Assert.Equal(1.5f, Speed(zombie));
            // Remove with the same value brings the speed back to exactly 3.
            flames.Remove(zombie, -0.5f);
            Assert.Equal(3f, Speed(zombie));

            // A 1 s status at -0.25 gives 3 × 0.75 = 2.25.
            zombie.StatusEffect.ApplyStatus(EStatusEffect.ReducedMovement, 1f, -0.25f);
            Assert.Equal(2.25f, Speed(zombie));
            Game.Frames(5);
            // Reapplying half-way through does not add a second slow; the speed stays at 2.25.
            zombie.StatusEffect.ApplyStatus(EStatusEffect.ReducedMovement, 1f, -0.25f);
            Assert.Equal(2.25f, Speed(zombie));
            // 1.2 s more outlasts the reapplied 1 s, and the speed is back to 3.
            Game.Frames(12);
            Assert.Equal(3f, Speed(zombie));
            // Three applies (the applier and both statuses) against two removes (the applier's
            // Remove and a single expiry for the refreshed status).
            Assert.Equal(3, Count<AppliedStatusEffectEvent>());
            Assert.Equal(2, Count<RemovedStatusEffectEvent>());
            Game.NoErrors();
        }

        [Fact]
        public void C8_SkillsMinigunTheNearestEnemyAndPlayTheBoostRadio()
        {
            Start();
            // The leader is looked up by its warehouse id; its view is the one
            // CharactersController made for it.
            var leader = (Character)_container.Resolve<IWarehouse<CoreCharacter>>().Find("MAIN_PLAYER-player-482913");
            var terminator = _container.Resolve<CharactersController>().FindView(leader);
            terminator.transform.position = new Vector3(16f, 17.5f, 0f);
            var zombie = Fighter("Character", "white_rapper", _rival, 3f);
            // The zombie is put in the first room and registered in the warehouse, so the skill
            // aimed at that room can target it.
            RoomModel room = _container.Resolve<IWarehouse<RoomModel>>().First();
            zombie.Model.AssignedRoom = room;
            _container.Resolve<IWarehouse<CoreCharacter>>().Register(zombie.Model.Id, zombie.Model);

            Assert.Equal("Minigun", _container.Resolve<SkillController>().Show(leader).nameLabel.text);
            // The skill is aimed at the room's coordinates; the terminator first walks to about
            // (18, 17.5).
            _container.Resolve<SkillController>().MoveAndExecuteSkill(leader.Skill, terminator, room.X, room.Y, true);
            Game.Frames(20);
            Assert.True(Vector3.Distance(terminator.Position, new Vector3(18f, 17.5f, 0f)) < 0.2f);
            Assert.Same(room, leader.Skill.TargettedRoom);
            // The regular attack stays off while the minigun plays.
            Assert.False(terminator.AiController.CanAttack);
            Game.Frames(25);
            // Four hits of rising damage: 80 - 5 - 8 - 10 - 12 = 45. Afterwards attacking is back
            // on and the attack sound has been logged once.
            Assert.Equal(80f - 5 - 8 - 10 - 12, zombie.Health.HealthPoints);
            Assert.True(terminator.AiController.CanAttack);
            Assert.Equal(1, Game.Count("#Audio# Play MiniGun_Attack3"));

            var rapper = Fighter("WhiteRapper", "white_rapper", _player, 2f);
            rapper.Model.Skill = _container.Resolve<IWarehouse<Skill>>().Find("radio");
            // AssociateTo binds the radio skill to this view before StartSkill runs it.
            rapper.Model.Skill.AssociateTo(rapper);
            rapper.AiController.StartSkill(0, 0, false);
            Game.Frames(3);
            // While the radio plays, speed is 5.5 and damage 12, against bases of 3 and 8; 25
            // frames later both are back to base.
            Assert.Equal(5.5f, Speed(rapper));
            Assert.Equal(12f, rapper.Stats.GetStatTotal(EStat.Damage));
            Game.Frames(25);
            Assert.Equal(3f, Speed(rapper));
            Assert.Equal(8f, rapper.Stats.GetStatTotal(EStat.Damage));
            Game.NoErrors();
        }

        [Fact]
        public void C9_CharacterStatsAddModifiersAndPushTheSpeedToTheLegs()
        {
            Start();
            var hero = Fighter("Character", "terminator", _player);
            CharacterStats stats = hero.Stats;

            // With a terminator base of 2, the percentage applies to the base and the flat amount
            // is added: 2 × 1.5 + 1 = 4. Removing the flat amount leaves 2 × 1.5 = 3.
            stats.StackFlatModifier(EStat.MovementSpeed, 1f);
            stats.StackPercentageModifier(EStat.MovementSpeed, 0.5f);
            Assert.Equal(4f, Speed(hero));
            stats.UnstackFlatModifier(EStat.MovementSpeed, 1f);
            Assert.Equal(3f, Speed(hero));

            // After Clean the stat entry is gone, so unstacking returns 0 and logs that the stat
            // was not found.
            stats.Clean();
            Assert.Equal(0f, stats.UnstackPercentageModifier(EStat.MovementSpeed, 0.5f));
            Assert.Equal(1, Game.Count("Stat MovementSpeed not found"));
            Game.NoErrors();
        }

        [Fact]
        public void C10_LocomotionWalksAPathAndStops()
        {
            Start();
            var hero = Fighter("Character", "terminator", _player);
            Locomotion legs = hero.MovementController.Locomotion;
            // A linear warm-up from 0 to full speed over 1 s, so after 3 frames the animator Speed
            // is already above 0.
            legs.warmupSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

            // Two waypoints: along x to (2, 0, 0), then along z to (2, 0, 2).
            legs.MoveThrough(new[] { new Vector3(2f, 0f, 0f), new Vector3(2f, 0f, 2f) });
            Game.Frames(3);
            Assert.True(legs.animator.GetFloat("Speed") > 0f);
            // Forty frames of 0.1 s give time to finish the path; on arrival the animator Speed is
            // back to 0.
            Game.Frames(40);

            Assert.True(Vector3.Distance(hero.Position, new Vector3(2f, 0f, 2f)) < 0.2f);
            Assert.Equal(0f, legs.animator.GetFloat("Speed"));
            Game.NoErrors();
        }

        [Fact]
        public void C11_MovableStaticSwapsItsChildrenForAStaticCopyAndBack()
        {
            Start();
            var props = Create<MovableStatic>("Props");

            // MakeStatic adds a [Static Copy] child that holds one copy per original child, named
            // with a [Static] suffix and kept in the same order, and turns the originals off.
            props.MakeStatic();
            Transform copy = props.transform.Find("[Static Copy]");
            Assert.Equal(new[] { "Crate[Static]", "Barrel[Static]" }, copy.Cast<Transform>().Select(t => t.name));
            Assert.False(props.transform.Find("Crate").gameObject.activeSelf);

            // Destroy takes effect at the end of the frame, so the copy is only gone after one
            // frame; the originals are on again.
            props.MakeMovable();
            Game.Frames(1);
            Assert.Null(props.transform.Find("[Static Copy]"));
            Assert.True(props.transform.Find("Crate").gameObject.activeSelf);
            Game.NoErrors();
        }

        [Fact]
        public void C12_PooledEffectsPlayThenFreeThemselves()
        {
            Start();
            var fxPool = _container.Resolve<OneShotFXSystem>().pool;
            OneShotFx hit = _container.Resolve<OneShotFXSystem>().Play("FX_Hit", Vector3.up);
            // The travel particle is taken from the FX pool by hand and is given that pool before
            // Play, so it can return there.
            var travel = fxPool.Provide("FX_Travel").GetComponent<TravelParticle>();
            travel.targetPoint = new Vector3(4f, 0f, 0f);
            travel.Initialize(fxPool);
            travel.Play();
            // Sparks come from a separate scene ObjectPool named Sparks; the pool field must be
            // set before Play.
            var sparksPool = Named<ObjectPool>("Sparks");
            var sparks = sparksPool.Provide().GetComponent<OneShotParticle>();
            sparks.pool = sparksPool;
            sparks.Play();
            Game.Frames(5);
            // Half a second in, the travel particle is between x 0.5 and 3.5 on its way to 4.
            Assert.InRange(travel.transform.position.x, 0.5f, 3.5f);
            Assert.True(sparks.particles.isPlaying);

            // After 1.7 s the travel particle sits at x = 4, to 3 decimals. All three effects are
            // back in their pools, since each Provide returns the same object.
            Game.Frames(12);
            Assert.Equal(4f, travel.transform.position.x, 3);
            Assert.Same(hit.gameObject, fxPool.Provide("FX_Hit"));
            Assert.Same(travel.gameObject, fxPool.Provide("FX_Travel"));
            Assert.Same(sparks.gameObject, sparksPool.Provide());
            Game.NoErrors();
        }

        [Fact]
        public void C13_ColorablesPaintTheirRendererImageAndParticles()
        {
            Start();
            var tint = Create<MaterialColor>("Tint");
            var frame = tint.GetComponentInChildren<ColorableImage>();
            var main = tint.GetComponentInChildren<ParticleMainColor>();
            var overLifetime = tint.GetComponentInChildren<ParticleOverLifetimeColor>();
            // Each colorable is initialized before it is painted.
            frame.Initialize();
            main.Initialize();
            overLifetime.Initialize();
            // forceAlpha keeps the set alpha over the painted colour's, so red shows as (1, 0, 0,
            // 0.5).
            frame.forceAlpha = true;
            frame.alpha = 0.5f;

            tint.Paint(Color.blue);
            frame.Paint(Color.red);
            main.Paint(Color.yellow);
            overLifetime.Paint(Color.cyan);

            var particles = main.GetComponent<ParticleSystem>();
            Assert.Equal(Color.blue, tint.GetComponent<Renderer>().material.color);
            Assert.Equal(new Color(1f, 0f, 0f, 0.5f), frame.GetComponent<UnityEngine.UI.Image>().color);
            Assert.Equal(Color.yellow, particles.main.startColor.color);
            // Over-lifetime painting sets every colour key of the gradient.
            Assert.All(particles.colorOverLifetime.color.gradient.colorKeys, key => Assert.Equal(Color.cyan, key.color));
            Game.NoErrors();
        }

        [Fact]
        public void C14_ContinuousAttackBurnsFromMinToMaxOnceEachCooldown()
        {
            Start();
            var flamer = Fighter("Flamer", "terminator", _player);
            var zombie = Fighter("Character", "white_rapper", _rival, 1f);
            var flames = flamer.GetComponent<ContinuousAttackPerformer>();
            // Damage climbs evenly from min to max over 4 intervals: 2, 4, 6, 8, each step being
            // (8 - 2) / 3 = 2.
            flames.minDamage = 2f;
            flames.maxDamage = 8f;
            flames.duration = 1f;
            flames.damageIntervals = 4;
            flamer.AiController.InitializeAttack(1f, 3f, true, 0, string.Empty, _player, 10f, target => { }, () => { });

            // The second call falls within the cooldown and adds nothing. Over 1.2 s the zombie
            // takes a single burn of 20: 80 - 20 = 60.
            flamer.AiController.PerformAttack(zombie, 1f);
            flamer.AiController.PerformAttack(zombie, 1f);
            Game.Frames(12);
            Assert.Equal(80f - 2 - 4 - 6 - 8, zombie.Health.HealthPoints);
            Game.NoErrors();
        }
    }
}
