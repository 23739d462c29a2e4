/*
 * Builds the whole main scene in code at start-up. Awake creates an inactive root object and fills
 * it with the injection context and its installers. It then adds the combat prefabs, the base camp
 * objects, the menus and the room controllers, and finally the boot and inactivity task lists,
 * before switching the root on. The Create methods hand prefabs, pools and scene objects to the
 * installers by assigning their public fields, so the installers bind these objects once the
 * context runs. Add, Prefab, AddMenu and Child create named GameObjects under the scene root, the
 * prefab root, the scene root as UI elements, or a given parent. Set writes non-public fields by
 * reflection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Zaltanix.Zombies.UI.Animations;
using Zaltanix.Zombies.UI.Menus.Arenas;
using Zaltanix.Zombies.UI.Menus.Offer;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.UI.Widgets.Buttons;
using Zaltanix.Zombies.UI.Widgets.Notifications;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Views.Arenas;
using Zaltanix.Zombies.Views.CombatLog;
using Zaltanix.Zombies.Views.Factions;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours.Images;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Controllers.Skills;
using Zaltanix.Zombies.Utils.Behaviours.Rooms;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Views.BaseCamps;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using Zaltanix.Zombies.Views.Rooms.Sectors;
using Zaltanix.Zombies.Views.Skills;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Gameplay;
using Zaltanix.Zombies.Gameplay.AreaOfEffect;
using Zaltanix.Zombies.Gameplay.Effects;
using Zaltanix.Zombies.Gameplay.Explosions;
using Zaltanix.Zombies.Gameplay.Items.Weapons;
using Zaltanix.Zombies.Gameplay.Skills;
using Zaltanix.Zombies.Gameplay.Stats;
using Zaltanix.Zombies.Gameplay.StatusEffects;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Behaviours.Particles;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Combat;
using Zaltanix.Zombies.Views.Weapons;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Zombies.Installers;
using Zaltanix.Zombies.Lightmaping;
using Zaltanix.Zombies.Settings;
using Zaltanix.Zombies.Tasks;
using Zaltanix.Zombies.UI.Menus.Seasons;
using Zaltanix.Zombies.UI.Menus;
using zaltanix.inapp;
using zaltanix.injection;
using zaltanix.kernel;
using zaltanix.input;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Zombies
{
    // What the main scene holds: the contexts and their installers, the scene objects, the prefabs and the startup tasks.
    public class Main : MonoBehaviour
    {
        /// <summary>
        /// Root of every object Awake builds; it stays inactive until the end of Awake.
        /// </summary>
        private Transform _scene;
        /// <summary>
        /// Parent of the prefab templates. It sits under the scene root and is itself inactive, so
        /// the templates stay inactive even after the root is switched on.
        /// </summary>
        private Transform _prefabs;
        /// <summary>
        /// The inactivity task list built in CreateTasks, passed to the restart manager every frame
        /// and on pause.
        /// </summary>
        private TaskManager _inactivityTasks;
        /// <summary>
        /// Filled by injection; Update and OnApplicationPause call into both fields.
        /// </summary>
        [Inject] private RestartManager _restartManager;
        [Inject] private ZombiesGameSettings _gameSettings;

        private void Awake()
        {
            // ProjectContext.Instance creates the project context when none exists;
            // ProjectInstaller is then added both as a component on its object and to its
            // installer list.
            if (!ProjectContext.HasInstance)
                ProjectContext.Instance.Installers.Add(ProjectContext.Instance.gameObject.AddComponent<ProjectInstaller>());

            // The root is made inactive before anything is added to it. Unity defers Awake and
            // OnEnable for components on inactive objects, so the SceneContext and the other
            // behaviours don't start until every field set below is in place.
            var scene = new GameObject("Scene");
            scene.SetActive(false);
            _scene = scene.transform;
            // Add<Transform> returns the new object's own transform, so Prefabs is an empty child
            // of the scene root.
            _prefabs = Add<Transform>("Prefabs");
            _prefabs.gameObject.SetActive(false);

            var context = Add<SceneContext>("SceneContext");
            // Installers are listed in this order. MenusInstaller resolves bindings made by
            // GameInstaller, CombatInstaller and RoomsInstaller during its own InstallBindings, so
            // it has to come after them.
            context.Installers.Add(Add<GameInstaller>("GameInstaller"));
            context.Installers.Add(Add<CombatInstaller>("CombatInstaller"));
            context.Installers.Add(Add<RoomsInstaller>("RoomsInstaller"));
            context.Installers.Add(Add<BaseCampInstaller>("BaseCampInstaller"));
            context.Installers.Add(Add<MenusInstaller>("MenusInstaller"));
            var eventSystem = Add<DIEventSystemInstaller>("EventSystem");
            // The event-system installer gets a FilteredInputModule on its own object; CreateMenus
            // later adds the EventSystem to that same object.
            eventSystem.inputModule = eventSystem.gameObject.AddComponent<FilteredInputModule>();
            context.Installers.Add(eventSystem);

            // The order matters: CreateRooms looks up, by name, the character templates that
            // CreateCombat makes.
            CreateCombat();
            CreateBaseCamp();
            CreateMenus();
            CreateRooms();

            // CreateTasks runs last because it fetches the ForceUpdateMenu that CreateMenus adds.
            CreateTasks(context);

            // Activating the root wakes every behaviour under it except the templates under the
            // inactive prefab root, the SceneContext included, now that every installer field has
            // been assigned.
            scene.SetActive(true);
        }

        // The scene drives the restart manager's inactivity and minimized checks, as Unity drives its behaviours.
        private void Update()
        {
            _restartManager.Update(_inactivityTasks, _gameSettings.INACTIVITY_TIME);
        }

        private void OnApplicationPause(bool paused)
        {
            // Unity calls this with true when the app is paused and false when it resumes; both go
            // to the restart manager with the same task list and time limit.
            _restartManager.OnApplicationPause(paused, _inactivityTasks, _gameSettings.INACTIVITY_TIME);
        }

        /// <summary>
        /// Builds two TaskManagers, the boot list and the inactivity list. Tasks that need fields
        /// set are created first and fetched back with GetComponentInChildren(true) when the boot
        /// list is assembled.
        /// </summary>
        private void CreateTasks(SceneContext context)
        {
            var boot = Add<TaskManager>("Tasks");
            Add<TaskSetSceneContext>("TaskSetSceneContext").sceneContext = context;
            // The lightmapping task gets a single scene name.
            Add<TaskSetupLightmapping>("TaskSetupLightmapping").lightmappingScenes = new[] { "BaseCamp_Lightmapping" };
            var levels = Add<TaskLoadPvELevelsData>("TaskLoadPvELevelsData");
            // Level and chapter data come from embedded resources through LoadText.
            levels.levelsJson = LoadText("Levels.json");
            levels.chaptersJson = LoadText("Chapters.json");
            var music = Add<TaskPlaySound>("TaskPlaySound");
            // The sound task's fields are non-public, so they are set by reflection.
            Set(music, "_soundName", "Music-BaseCamp");
            Set(music, "_playMode", AudioSystem.EPlayMode.Loop);
            // The season rewards popup is a UI element whose ClaimButton child calls the popup's
            // handler.
            var seasonRewards = AddMenu<ClaimSeasonRewardsPopup>("UI_ClaimSeasonRewardsPopup");
            Button(seasonRewards, "ClaimButton", seasonRewards.OnClaimButtonClick);
            // ForceUpdateMenu was added by CreateMenus, which Awake runs before this method.
            Add<TaskShowForceUpdateMenu>("TaskShowForceUpdateMenu").forceUpdateMenu = _scene.GetComponentInChildren<ForceUpdateMenu>(true);
            // The boot list holds fifteen tasks in this order, starting with the scene context
            // task and ending with the offer menu task.
            boot.tasks.AddRange(new Task[]
            {
                _scene.GetComponentInChildren<TaskSetSceneContext>(true), Add<TaskShowLoginErrorAlert>("TaskShowLoginErrorAlert"), Add<TaskSetupGraphics>("TaskSetupGraphics"),
                Add<TaskInitNativeInApps>("TaskInitNativeInApps"), _scene.GetComponentInChildren<TaskSetupLightmapping>(true), Add<TaskLoadPrefabLightmaps>("TaskLoadPrefabLightmaps"),
                Add<TaskSetupFactions>("TaskSetupFactions"), levels, Add<TaskProduceResources>("TaskProduceResources"), Add<TaskOptimizeBaseCamp>("TaskOptimizeBaseCamp"),
                Add<TaskInitTutorial>("TaskInitTutorial"), music, _scene.GetComponentInChildren<TaskShowForceUpdateMenu>(true),
                Add<TaskShowClaimSeasonRewardsPopup>("TaskShowClaimSeasonRewardsPopup"), Add<TaskShowOfferMenu>("TaskShowOfferMenu")
            });

            // Run by the restart manager when the player has been inactive or away too long.
            var inactivity = _inactivityTasks = Add<TaskManager>("InactivityTasks");
            // Created disabled, so Unity calls neither its Start nor its Update; the restart
            // manager receives it from this class's Update instead.
            inactivity.enabled = false;
            inactivity.tasks.AddRange(new Task[] { Add<TaskStopAllTutorials>("TaskStopAllTutorials"), Add<TaskUnsubscribeReactiveProperties>("TaskUnsubscribeReactiveProperties"), Add<TaskShowInactivityPopup>("TaskShowInactivityPopup") });
        }

        /// <summary>
        /// Fills CombatInstaller's fields and builds the combat templates under the prefab root:
        /// bullets, one-shot effects, character prefabs with their skill and attack parts, area and
        /// explosion templates, the tint, and props.
        /// </summary>
        private void CreateCombat()
        {
            // The true argument includes inactive objects, which is needed because the scene root
            // is still inactive and the search would otherwise find nothing.
            var installer = _scene.GetComponentInChildren<CombatInstaller>(true);

            // One Bullet template, with a box collider and a rigidbody, is registered under all
            // three keys, so bullets, cannon shots and grenades share it.
            installer.bullets = Add<PoolByType>("Bullets");
            var bullet = Prefab<Bullet>("Bullet");
            bullet.gameObject.AddComponent<BoxCollider>();
            bullet.gameObject.AddComponent<Rigidbody>();
            foreach (string type in new[] { "Bullet", "Cannon", "Grenade" })
                installer.bullets.Add(type, bullet);

            installer.oneShotFXSystem = Add<OneShotFXSystem>("OneShotFXSystem");
            // The effect pool lives on the OneShotFXSystem's own object and is also stored in its
            // pool field.
            var fxPool = installer.oneShotFXSystem.pool = installer.oneShotFXSystem.gameObject.AddComponent<PoolByType>();
            // All nine keys map to the same FX template; only FX_Burn and FX_Travel get templates
            // of their own below.
            var fx = Prefab<ParticleSystem>("FX").gameObject.AddComponent<OneShotFx>();
            foreach (string type in new[] { "FX_Hit", "FX_Heal", "FX_BuildRoom", "FX_CharacterLevelUp", "FX_GrenadeLauncherShoot", "FX_AutomaticMachineGunShoot", "FX_CanonMachineShoot", "FX_DestroyWarehouseMaterials", "FX_SurpriseBox" })
                fxPool.Add(type, fx);
            var burn = Prefab<ParticleSystem>("FX_Burn");
            // main returns a struct-typed module, and C# rejects setting loop on it directly, so
            // it is copied to a local; Unity applies the change to the particle system itself.
            var burnSettings = burn.main;
            burnSettings.loop = true;
            // FX_Burn is the key that the DamageArea template below names in fxOnTarget.
            fxPool.Add("FX_Burn", burn.gameObject.AddComponent<OneShotFx>());
            var travel = Prefab<ParticleSystem>("FX_Travel").gameObject.AddComponent<TravelParticle>();
            travel.duration = 1f;
            fxPool.Add("FX_Travel", travel);
            // Sparks gets a separate ObjectPool on the scene root rather than an entry in the
            // effect pool.
            Pool("Sparks", Prefab<OneShotParticle>("Sparks").gameObject);

            installer.battleEntityInfoController = Add<BattleEntityInfoController>("BattleEntityInfo");
            // The health bar template is given to the entity info controller as a plain
            // GameObject.
            installer.battleEntityInfoController.prefab = Prefab<BattleEntityInfoView>("HealthBar").gameObject;

            // Every CharacterPrefab call adds the shared movement, stats, AI, status, health and
            // timed-slow parts; the lines that follow add the parts specific to each character.
            CharacterPrefab("Character");
            CharacterPrefab("Terminator").gameObject.AddComponent<TerminatorSkillPerformer>();
            var flamer = CharacterPrefab("Flamer").gameObject;
            flamer.AddComponent<ContinuousAttackPerformer>();
            flamer.AddComponent<ReducedMovementOneShotApplier>();
            var rapper = CharacterPrefab("WhiteRapper");
            rapper.gameObject.AddComponent<WhiteRapperSkillPerformer>();
            // The radio under WhiteRapper holds two boost areas, one for movement speed and one
            // for damage, each created through Child.
            var radio = Child<RadioView>("Radio", rapper.transform);
            Child<BoostAreaOfEffect>("Movement", radio.transform).stat = CharacterStats.EStat.MovementSpeed;
            Child<BoostAreaOfEffect>("Damage", radio.transform).stat = CharacterStats.EStat.Damage;

            // The area and explosion templates sit directly under the prefab root.
            var damage = Child<DamageAreaOfEffect>("DamageArea", _prefabs);
            // Names the FX_Burn key registered in the effect pool above, and marks the effect as
            // stackable.
            damage.fxOnTarget = "FX_Burn";
            damage.stackableEffect = true;
            var boost = Child<BoostAreaOfEffect>("BoostArea", _prefabs);
            boost.stat = CharacterStats.EStat.MovementSpeed;
            boost.boostFactor = 0.5f;
            Child<StatusAreaOfEffect>("StatusArea", _prefabs);
            var explosion = Child<Explosion>("Explosion", _prefabs);
            explosion.duration = 0.5f;
            // The explosion carries a damage applier of 30; the healing explosion carries a heal
            // applier of 20 that names FX_Heal, one of the keys in the effect list above.
            explosion.gameObject.AddComponent<DealDamageEffectApplier>().amount = 30f;
            var healing = Child<Explosion>("HealingExplosion", _prefabs);
            healing.duration = 0.5f;
            var heal = healing.gameObject.AddComponent<HealDamageEffectApplier>();
            heal.amount = 20f;
            heal.fxOnTargetName = "FX_Heal";

            // Tint template: a MaterialColor on the root, an image frame child, and a particle
            // child with main and over-lifetime colour components.
            var tint = Prefab<MeshRenderer>("Tint").gameObject.AddComponent<MaterialColor>();
            Child<Image>("Frame", tint.transform).gameObject.AddComponent<ColorableImage>();
            var particles = Child<ParticleSystem>("Particles", tint.transform).gameObject;
            particles.AddComponent<ParticleMainColor>();
            particles.AddComponent<ParticleOverLifetimeColor>();

            // Props template with two mesh children, Crate and Barrel.
            var props = Prefab<MovableStatic>("Props");
            Child<MeshRenderer>("Crate", props.transform);
            Child<MeshRenderer>("Barrel", props.transform);
        }

        /// <summary>
        /// Creates a CharacterView template under the given name and wires its Locomotion to a
        /// CharacterController and a Rigidbody added to the same object.
        /// </summary>
        private CharacterView CharacterPrefab(string name)
        {
            var view = Prefab<CharacterView>(name);
            var locomotion = view.gameObject.AddComponent<Locomotion>();
            locomotion.character = view.gameObject.AddComponent<CharacterController>();
            locomotion.body = view.gameObject.AddComponent<Rigidbody>();
            locomotion.arrivalDistance = 0.1f;
            locomotion.turnSpeed = 10f;
            // Warm-up and cool-down both cover 0.5 units.
            locomotion.warmupDistance = locomotion.cooldownDistance = 0.5f;
            // The warm-up curve runs from 0.5 at time 0 to 1 at time 1 and the cool-down curve
            // runs the reverse, so at time 0.5 both evaluate to 0.75.
            locomotion.warmupSpeedCurve = AnimationCurve.Linear(0f, 0.5f, 1f, 1f);
            locomotion.cooldownSpeedCurve = AnimationCurve.Linear(0f, 1f, 1f, 0.5f);
            // AddComponent(Type) adds the listed parts in this order.
            foreach (var type in new[] { typeof(MovementController), typeof(CharacterStats), typeof(AIEntityController), typeof(StatusEffectLogic), typeof(Health), typeof(ReducedMovementTimedApplier) })
                view.gameObject.AddComponent(type);
            return view;
        }

        // A child of a prefab; the area and explosion behaviours get the trigger they track targets with.
        private static T Child<T>(string name, Transform parent) where T : Component
        {
            var go = new GameObject(name);
            // Passing false to SetParent keeps the child's local position at zero under the parent
            // instead of preserving its world position.
            go.transform.SetParent(parent, false);
            // IsAssignableFrom matches AreaOfEffect and any type derived from it, while Explosion
            // matches only as the exact type.
            if (typeof(AreaOfEffect).IsAssignableFrom(typeof(T)) || typeof(T) == typeof(Explosion))
            {
                // The SphereCollider is added first; TargetTracker requires one, and because it
                // already exists Unity adds no second.
                go.AddComponent<SphereCollider>();
                go.AddComponent<TargetTracker>();
            }

            // T is added last, so the collider and tracker are already on the object.
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Creates the base camp camera, the base camp and its grid, one pooled template per room
        /// and per improvement type with their frames, the controllers with their prefabs, the
        /// named overlay and wall pools, and the improvements widget with its menus.
        /// </summary>
        private void CreateBaseCamp()
        {
            // The orthographic size is half the vertical view, so 16 shows 32 units from top to
            // bottom; the MainCamera tag is what Camera.main finds.
            var camera = Add<Camera>("Main Camera");
            camera.gameObject.tag = "MainCamera";
            camera.orthographic = true;
            camera.orthographicSize = 16f;
            camera.transform.position = new Vector3(24f, 14f, -20f);

            // One sector is 4 by 3.5 units. The base camp grid, the room editor and the room
            // builder use full sectors as cells, and room templates use half of one.
            var sector = new Vector2(4f, 3.5f);
            var baseCamp = Add<BaseCampController>("BaseCamp");
            baseCamp.view = baseCamp.gameObject.AddComponent<BaseCampView>();
            baseCamp.view.mouseToGrid = Child<MouseToGrid>("Grid", baseCamp.transform);
            baseCamp.view.mouseToGrid.cellWidth = sector.x;
            baseCamp.view.mouseToGrid.cellHeight = sector.y;
            baseCamp.undergroundTile = Prefab<MeshRenderer>("UndergroundTile").gameObject;

            var rooms = Add<RoomController>("RoomController");
            rooms.SectorDimensions = sector;
            rooms.ColliderZOffset = -1f;
            var frames = Add<RoomFramesController>("RoomFramesController");
            // Each entry pairs a room name with a view type. The type is added to a MovableStatic
            // template and cast to RoomView, so every type listed must derive from RoomView.
            foreach (var room in new[] { ("headquarters", typeof(HeadquartersView)), ("junkyard", typeof(JunkyardView)), ("orchard", typeof(OrchardView)), ("machinegun_room", typeof(MachineGunRoomView)), ("fake_warehouse", typeof(FakeWarehouseView)), ("flame_room", typeof(FlameRoomView)), ("exterior_wall", typeof(ExteriorWallView)), ("builder_guild", typeof(RoomView)) })
            {
                var view = (RoomView)Prefab<MovableStatic>(room.Item1).gameObject.AddComponent(room.Item2);
                view.gameObject.AddComponent<SnappedDragOverGrid>();
                view.mouseToGrid = Child<MouseToGrid>("Grid", view.transform);
                // Room grid cells are half a sector, 2 by 1.75 units, and the grid starts 2 units
                // left of the room's origin and 1 unit back in z.
                view.mouseToGrid.transform.localPosition = new Vector3(-sector.x / 2, 0f, -1f);
                view.mouseToGrid.cellWidth = sector.x / 2;
                view.mouseToGrid.cellHeight = sector.y / 2;
                view.inputPlane = view.mouseToGrid.gameObject.AddComponent<InputPlane>();
                view.RoomObstacleLogic = view.gameObject.AddComponent<RoomObstaclesLogic>();
                // One mesh child is paired with lightmap index 0, keeping PrefabLightmapData's two
                // lists the same length for Apply.
                var lightmap = view.gameObject.AddComponent<PrefabLightmapData>();
                lightmap.renderers.Add(Child<MeshRenderer>("Mesh", view.transform));
                lightmap.lightmapIndices.Add(0);
                // Only the junkyard and the orchard get a production component, each a different
                // kind.
                if (room.Item2 == typeof(JunkyardView))
                    view.gameObject.AddComponent<ResourcesProduction>();
                if (room.Item2 == typeof(OrchardView))
                    view.gameObject.AddComponent<ResourcesCombinedProduction>();
                view.gameObject.AddComponent<RoomFramesLogic>().Frames.Add(Child<MeshFilter>("Frame", view.transform));
                // Three frame levels per room type, 0 to 2. For orchard, the frames controller
                // gets the children orchard_0, orchard_1 and orchard_2, each holding an empty mesh
                // of the same name.
                frames.RoomFramesByTypeList.Add(new RoomFramesController.RoomFramesByType { RoomType = room.Item1, RoomFilters = Enumerable.Range(0, 3).Select(level => new RoomFramesController.MeshFilterListWrapper { MeshFilters = new List<MeshFilter> { Frame(room.Item1 + "_" + level, frames.transform) } }).ToList() });
                // Each room type gets its own pool keyed by the plain type name.
                rooms.pools.Add(PoolNode(room.Item1, view));
            }

            var improvements = Add<RoomImprovementsController>("RoomImprovementsController");
            // Each entry pairs an improvement name with its view type; the template is a
            // SnappedDragOverGrid object.
            foreach (var improvement in new[] { ("materialCrate", typeof(MaterialCrateImprovementView)), ("fakeCrate", typeof(FakeCrateImprovementView)), ("cannon", typeof(CannonImprovementView)), ("machinegun", typeof(MachinegunImprovementView)), ("grenade_launcher", typeof(GrenadeLauncherImprovementView)), ("flame_thrower", typeof(FlameThrowerImprovementView)), ("trap", typeof(TrapImprovementView)), ("barbed_wire", typeof(BarbedWireImprovementView)), ("workbench", typeof(RoomImprovementView)) })
            {
                var view = Prefab<SnappedDragOverGrid>(improvement.Item1).gameObject;
                // Every improvement gets its view type plus health, status effects, AI and sight.
                foreach (var part in new[] { improvement.Item2, typeof(Health), typeof(StatusEffectLogic), typeof(AIEntityController), typeof(SightLogic) })
                    view.AddComponent(part);
                if (improvement.Item2 == typeof(FlameThrowerImprovementView))
                    view.AddComponent<SplashAreaAttackPerformer>();
                // Traps and barbed wire get a damage area and a status area, each with its own
                // trigger collider and tracker from Child.
                if (improvement.Item2 == typeof(TrapImprovementView) || improvement.Item2 == typeof(BarbedWireImprovementView))
                {
                    Child<DamageAreaOfEffect>("DamageArea", view.transform);
                    Child<StatusAreaOfEffect>("StatusArea", view.transform);
                }

                improvements.pools.Add(PoolNode(improvement.Item1, view.transform));
            }

            Add<SectorController>("SectorController").prefab = Prefab<SectorView>("Sector").gameObject;
            Add<RoomBuildingInfoController>("RoomBuildingInfoController").prefab = Prefab<RoomBuildingInfoView>("BuildingInfo").gameObject;
            // The editor and the builder view use full sector cells, 4 by 3.5, unlike the room
            // templates' half cells.
            var editor = Prefab<RoomEditorView>("RoomEditor");
            editor.cellWidth = sector.x;
            editor.cellHeight = sector.y;
            Add<RoomEditorController>("RoomEditorController").prefab = editor.gameObject;
            var builder = Add<RoomBuilderController>("RoomBuilderController");
            builder.view = Child<RoomBuilderView>("RoomBuilder", builder.transform);
            builder.view.cellWidth = sector.x;
            builder.view.cellHeight = sector.y;
            // The builder and overlay views start inactive.
            builder.view.gameObject.SetActive(false);
            var overlay = Add<RoomInfoOverlayController>("RoomInfoOverlayController");
            overlay.view = Child<RoomInfoOverlayView>("RoomInfoOverlay", overlay.transform);
            overlay.view.gameObject.SetActive(false);
            Add<RoomGadgetsSectorController>("RoomGadgetsSectorController").prefab = Prefab<MeshRenderer>("GadgetSector").gameObject;
            Add<RoomImprovementsEditorController>("RoomImprovementsEditorController");
            Add<SkillController>("SkillController").prefab = Prefab<SkillView>("Skill").gameObject;
            Add<RoomImprovementViewController>("RoomImprovementViewController").prefab = Prefab<RoomImprovementWidgetView>("ImprovementWidget").gameObject;
            // ColorLibrary keeps keys and colours in parallel lists, so enemy_damage maps to red.
            var colors = Add<ColorLibrary>("ColorLibrary");
            colors.keys.Add("enemy_damage");
            colors.colors.Add(Color.red);
            // number_displayer is the name BaseCampInstaller looks up with GameObject.Find.
            Pool("number_displayer", Prefab<NumberDisplayer>("NumberDisplayer").gameObject);
            var overlayAsset = Prefab<MeshRenderer>("Overlay");
            // These three pools, and the two wall pools below, are found by name in
            // BaseCampInstaller; each overlay pool maps the four size keys to the one Overlay
            // template.
            foreach (string pool in new[] { "greenOverlayPool", "redOverlayPool", "RoomBuildingAssetPool" })
            {
                var byType = Add<PoolByType>(pool);
                foreach (string size in new[] { "orchard", "1x2", "2x2", "3x2" })
                    byType.Add(size, overlayAsset);
            }

            var wall = Prefab<MeshRenderer>("ExteriorWall");
            // Horizontal walls have left and right pieces, vertical walls have four top pieces,
            // and every piece shares the ExteriorWall template.
            foreach (var pool in new[] { ("exteriorWallHorizontalPool", new[] { "left", "right" }), ("exteriorWallVerticalPool", new[] { "top_left", "top_right", "top_middle", "top_single" }) })
            {
                var byType = Add<PoolByType>(pool.Item1);
                foreach (string piece in pool.Item2)
                    byType.Add(piece, wall);
            }

            // The widget's info panel and empty-state label are stored in its non-public fields
            // through Set.
            var widget = Add<ImprovementsWidget>("ImprovementsWidget");
            var info = Child<ImprovementInfoWidget>("ImprovementInfo", widget.transform);
            info.upgradeButton = Button(info, "UpgradeButton", info.OnUpgradeButtonClick);
            Set(widget, "_improvementInfoWidget", info);
            Set(widget, "_noImprovementsLabel", Child<LocalizedLabel>("NoImprovements", widget.transform));
            Button(widget, "EditButton", widget.OnRoomEditButtonClick);
            var edit = AddMenu<EditImprovementsMenu>("UI_EditImprovementsMenu");
            Button(edit, "SaveButton", edit.OnSaveChangesButtonClicked);
            Button(edit, "CancelButton", edit.OnCancelChangesButtonClicked);
            edit.transform.Find("_rotateButtonTransform").gameObject.AddComponent<Button>().onClick.AddListener(edit.OnRotateButtonClick);
            AddMenu<GameplayMenu>("UI_GameplayMenu");
        }

        /// <summary>
        /// Makes a GenericPooledController on the scene root named after the type plus Pool, for
        /// example headquartersPool, holding the template object, and returns a node that pairs it
        /// with the type key.
        /// </summary>
        private Zaltanix.Frameworks.MVC.PoolByTypeNode PoolNode(string type, Component prefab)
        {
            var pool = Add<Zaltanix.Frameworks.MVC.GenericPooledController>(type + "Pool");
            pool.prefab = prefab.gameObject;
            return new Zaltanix.Frameworks.MVC.PoolByTypeNode { Type = type, Pool = pool };
        }

        /// <summary>
        /// A frame child whose shared mesh is a new, empty mesh carrying the same name.
        /// </summary>
        private static MeshFilter Frame(string name, Transform parent)
        {
            var frame = Child<MeshFilter>(name, parent);
            frame.sharedMesh = new Mesh { name = name };
            return frame;
        }

        /// <summary>
        /// Builds the popups and menus as UI elements, wires their buttons and tabs to handlers,
        /// and fills MenusInstaller's cameras, pools and menus. It also adds a ScriptableObject
        /// installer for the gacha prize settings and the EventSystem.
        /// </summary>
        private void CreateMenus()
        {
            var confirmation = AddMenu<ConfirmationPopup>("UI_ConfirmationPopup");
            // AddMenu already added the UIElement, so GetComponent finds it; its in and out
            // animation starts are forwarded to the popup.
            var element = confirmation.GetComponent<UIElement>();
            element.OnInAnimationsStart.AddListener(confirmation.OnInAnimationStart);
            element.OnOutAnimationsStart.AddListener(confirmation.OnOutAnimationStart);
            confirmation.AcceptButton.onClick.AddListener(confirmation.OnAcceptButtonClick);
            // Button returns the Button component, while the popup's field takes its GameObject.
            Set(confirmation, "_cancelButton", Button(confirmation, "CancelButton", confirmation.OnCancelButtonClick).gameObject);

            var gachaSettings = new GachaPrizeSettings();
            // Three prize themes, each using one colour for all six colour fields: welcome yellow,
            // expired red and cool_box cyan.
            Set(gachaSettings, "_gachaPrizes", new[] { ("welcome", Color.yellow), ("expired", Color.red), ("cool_box", Color.cyan) }.Select(theme => new GachaPrizeModel { name = theme.Item1, backgroundStar = theme.Item2, backgroundSoftColour = theme.Item2, points = theme.Item2, title = theme.Item2, backgroundTexture = theme.Item2, background = theme.Item2 }).ToArray());
            // The settings reach the container through a ScriptableObject installer added to the
            // SceneContext's list.
            var gachaInstaller = ScriptableObject.CreateInstance<GachaPrizeSettingsInstaller>();
            Set(gachaInstaller, "_settings", gachaSettings);
            _scene.GetComponentInChildren<SceneContext>(true).ScriptableObjectInstallers.Add(gachaInstaller);
            // MenusInstaller gets its cameras and its pools here.
            var installer = _scene.GetComponentInChildren<MenusInstaller>(true);
            installer.mainCamera = Add<CameraBoxedZoom>("MainCamera");
            installer.uiCamera = Add<Camera>("UICamera");
            installer.snapshotCamera = Add<SnapshotCamera>("SnapshotCamera");
            installer.ownChatMessages = Pool("OwnChatMessages", ChatMessagePrefab("OwnChatMessage"));
            installer.otherChatMessages = Pool("OtherChatMessages", ChatMessagePrefab("OtherChatMessage"));
            installer.colorToggles = Pool("ColorToggles", Prefab<ColorToggleWidget>("ColorToggle").gameObject);
            // Created with a RectTransform in place of the plain Transform that Prefab would give.
            var arenaView = new GameObject("ArenaView", typeof(RectTransform));
            arenaView.transform.SetParent(_prefabs, false);
            installer.arenaViews = Pool("ArenaViews", arenaView.AddComponent<ArenaUIView>().gameObject);
            installer.combatLogEntries = Pool("CombatLogEntries", Prefab<CombatLogEntryView>("CombatLogEntry").gameObject);

            AddMenu<LoadingPopup>("UI_LoadingPopup");
            AddMenu<BaseCampMenu>("UI_BaseCampMenu");
            var build = AddMenu<BuildMenu>("UI_BuildMenu");
            Button(build, "CloseButton", build.OnCloseButtonClicked);
            var quests = AddMenu<QuestGroupMenu>("UI_QuestMenu");
            Button(quests, "CloseButton", quests.OnCloseButtonClicked);
            var ranking = AddMenu<RankingMenu>("UI_RankingMenu");
            Button(ranking, "CloseButton", ranking.OnCloseButtonClicked);
            var factions = AddMenu<FactionsMenu>("UI_Factions");
            Button(factions, "CreateButton", factions.OnCreateFactionButtonClicked);
            Button(factions, "CloseButton", factions.OnCloseButtonClicked);
            var ownFaction = AddMenu<OwnFactionMenu>("UI_OwnFactionMenu");
            Button(ownFaction, "CloseButton", ownFaction.OnCloseButtonClicked);

            var squad = AddMenu<SquadMenu>("UI_SquadMenu");
            Button(squad, "CloseButton", squad.OnCloseButtonClicked);
            var info = squad.characterInfo = Child<CharacterInfoWidget>("CharacterInfo", squad.transform);
            // Four spec fields named Hp, Damage, Dps and AttackDuration become the widget's array,
            // in that order.
            Set(info, "_characterSpecFields", new[] { "Hp", "Damage", "Dps", "AttackDuration" }.Select(n => Child<SpecField>(n, info.transform)).ToArray());
            var upgrade = Child<PriceButton>("UpgradeButton", info.transform);
            upgrade.button.onClick.AddListener(info.OnUpgradeButtonClick);
            Set(info, "_upgradeButton", upgrade);
            Set(info, "_getMoreButton", Button(info, "GetMoreButton", info.OnGetMoreButtonClick));
            info.characterProgressView = Child<CharacterProgressView>("Progress", info.transform);

            var shop = AddMenu<ShopMenu>("UI_ShopMenu");
            Button(shop, "CloseButton", shop.OnCloseButtonClicked);
            shop.charactersGroup = Child<ShopGroup>("Characters", shop.transform);
            Set(shop.charactersGroup, "_nameLabel", Child<LocalizedLabel>("Title", shop.charactersGroup.transform));
            var item = shop.characterItemPrefab = Prefab<ShopCharacterItem>("ShopCharacterItem");
            var price = Child<PriceButton>("PriceButton", item.transform);
            price.button.onClick.AddListener(item.OnPriceButtonClick);
            Set(item, "_priceButton", price);
            Set(item, "_levelProgressWidget", Child<LevelProgressWidget>("Progress", item.transform));
            var sale = shop.saleButton = Child<SaleButton>("Sale", shop.transform);
            sale.gameObject.AddComponent<Button>().onClick.AddListener(sale.OnClicked);
            Set(sale, "_titleLabel", Child<LocalizedLabel>("Title", sale.transform));
            Set(sale, "_descriptionLabel", Child<LocalizedLabel>("Description", sale.transform));
            // Three images, Resource1 to Resource3, each with an Amount label child; the three
            // labels form the reward array.
            Set(sale, "_resourceRewards", Enumerable.Range(1, 3).Select(i => Child<ResourceRelatedLabel>("Amount", Child<Image>("Resource" + i, sale.transform).transform)).ToArray());

            var createFaction = AddMenu<CreateFactionMenu>("UI_CreateFactionMenu");
            Button(createFaction, "CreateButton", createFaction.OnCreateFactionButtonClicked);
            Button(createFaction, "CloseButton", createFaction.OnCloseButtonClicked);
            Set(createFaction, "_colors", new[] { Color.red, Color.green, Color.blue });
            Set(createFaction, "_baseScroller", Child<FactionShieldEnhancedScroller>("Bases", createFaction.transform));
            Set(createFaction, "_insigniaScroller", Child<FactionShieldEnhancedScroller>("Insignias", createFaction.transform));
            Set(createFaction, "_shieldWidget", Child<FactionCellView>("Shield", createFaction.transform));

            var combatLog = AddMenu<CombatLogMenu>("UI_CombatLogMenu");
            Button(combatLog, "CloseButton", combatLog.OnCloseButtonClick);
            // Each tab's button object also gets a TabButton, and that component is what the
            // menu's field holds.
            Set(combatLog, "_defenseTab", Button(combatLog, "DefenseTab", combatLog.OnDefenseTabClick).gameObject.AddComponent<TabButton>());
            Set(combatLog, "_attackTab", Button(combatLog, "AttackTab", combatLog.OnAttackTabClick).gameObject.AddComponent<TabButton>());

            var arenas = AddMenu<ArenasMenu>("UI_ArenasMenu");
            // A new RectTransform object becomes the scroll content and is parented to the scroll
            // rect.
            arenas.scrollRect.content = new GameObject("Content", typeof(RectTransform)).transform as RectTransform;
            arenas.scrollRect.content.SetParent(arenas.scrollRect.transform, false);

            var offer = AddMenu<NewOfferMenu>("UI_NewOfferMenu");
            Button(offer, "BuyButton", offer.OnBuyCallback);
            Button(offer, "CloseButton", offer.OnCloseCallback);
            // Each reward widget is named after its resource, and that name is copied into its
            // _resource field, so the widget named gems gets gems.
            var rewards = new[] { "gems", "materials", "gacha", "fillMaterial" }.Select(resource => Child<OfferRewardWidget>(resource, offer.transform)).ToArray();
            foreach (var reward in rewards)
                Set(reward, "_resource", reward.name);
            Set(offer, "_offerRewardWidgets", rewards);
            offer.transform.Find("_title").gameObject.AddComponent<Image>();

            var nickname = AddMenu<NicknameMenu>("UI_Nickname_Popup");
            Button(nickname, "AcceptButton", nickname.OnAcceptButtonClicked);
            Button(nickname, "CancelButton", nickname.OnCancelButtonClicked);

            // The EventSystem joins the FilteredInputModule that Awake put on this object.
            _scene.GetComponentInChildren<DIEventSystemInstaller>(true).gameObject.AddComponent<EventSystem>();
            // The chat menu is stored in MenusInstaller, which binds it as an IInitializable; the
            // menu's message limit is 20.
            var chat = installer.chatMenu = AddMenu<ChatMenu>("UI_ChatMenu");
            chat.chatMessagesLimit = 20;
            chat.ChatInput.onEndEdit.AddListener(chat.OnInputEditionFinished);
            Button(chat, "CloseButton", chat.OnCloseButtonClicked);
            Set(chat, "_tabGeneral", Button(chat, "GeneralTab", chat.OnGeneralTabSelected).gameObject.AddComponent<TabButton>());
            Set(chat, "_tabFaction", Button(chat, "FactionTab", chat.OnFactionTabSelected).gameObject.AddComponent<TabButton>());

            var gacha = AddMenu<GachaPrizeMenu>("UI_GachaPrizeMenu");
            foreach (Animator chest in new[] { gacha.pvpChestAnimator, gacha.pveChestAnimator, gacha.pack5ChestAnimator, gacha.pack10ChestAnimator, gacha.pack20ChestAnimator })
                chest.gameObject.AddComponent<GachaBoxEffects>();
            foreach (Animator card in new[] { gacha.pvpCardAnimator, gacha.pveCardAnimator, gacha.pack5CardAnimator, gacha.pack10CardAnimator, gacha.pack20CardAnimator })
                card.gameObject.AddComponent<GachaCardEffects>();
            // The two prize widgets are separate UI elements on the scene root, not children of
            // the gacha menu.
            gacha.characterPrizeWidget = AddMenu<CharacterPrizeWidget>("UI_CharacterPrizeWidget");
            gacha.resourcePrizeWidget = AddMenu<ResourcePrizeWidget>("UI_ResourcePrizeWidget");
            Set(gacha, "_gachaPrizeBackgroundMenu", AddMenu<GachaPrizeBackgroundMenu>("UI_GachaPrizeBackgroundMenu"));

            var forceUpdate = Add<ForceUpdateMenu>("ForceUpdateMenu");
            Button(forceUpdate, "UpdateButton", forceUpdate.OnUpdateButtonClick);

            // MenusInstaller is fetched again here and binds the main menu as an IInitializable,
            // as it does the chat menu.
            var main = _scene.GetComponentInChildren<MenusInstaller>(true).mainMenu = AddMenu<MainMenu>("UI_MainMenu");
            Set(main, "_clanButton", Button(main, "ClanButton", main.OnFactionsMenuButtonClicked).gameObject);
            Set(main, "_arenaButton", Button(main, "ArenaButton", main.OnArenasMenuButtonClicked).gameObject);
            Set(main, "_editButton", Button(main, "EditButton", main.OnEditModeButtonClicked).gameObject);
            Set(main, "_shopButton", Button(main, "ShopButton", main.OnShopMenuButtonClicked).gameObject);
            Set(main, "_buildButton", Button(main, "BuildButton", main.OnBuildButtonClicked).gameObject.AddComponent<BuildMenuButton>());
            // The squad button's object also gets a SquadMenuButton with a notification counter
            // child; that component, not the Button, goes into the menu's field.
            var squadButton = Button(main, "SquadButton", main.OnSquadButtonClicked).gameObject.AddComponent<SquadMenuButton>();
            Set(squadButton, "_notificationCounterWidget", Child<NotificationCounterWidget>("Notification", squadButton.transform));
            Set(main, "_squadButton", squadButton);
            Button(main, "BattleLogButton", main.OnBattleLogButtonClicked);
            Button(main, "QuestButton", main.OnQuestMenuButtonClicked);
            Button(main, "RankingButton", main.OnRankingMenuClicked);
            Button(main, "ChatButton", main.OnChatButtonClicked);
            var welcome = Child<WelcomeSaleButton>("WelcomeSaleButton", main.transform);
            welcome.gameObject.AddComponent<Button>().onClick.AddListener(welcome.OnClicked);
            // The slide has a 0.5 second duration and a position of (0, -300, 0), and the welcome
            // button's container field points at it.
            var slide = Child<InPositionAnimated>("Container", welcome.transform).gameObject.AddComponent<OutPositionAnimated>();
            Set(slide, "_duration", 0.5f);
            Set(slide, "_position", new Vector3(0f, -300f, 0f));
            Set(welcome, "_container", slide.transform);
            Set(main, "_welcomeSaleButton", welcome);
            main.ContextualRoomWidget = Child<ContextualRoomWidget>("ContextualRoomWidget", main.transform);
        }

        /// <summary>
        /// A chat message template with a timestamp label child and the three string keys the view
        /// uses for seconds, minutes and hours.
        /// </summary>
        private GameObject ChatMessagePrefab(string name)
        {
            var view = Prefab<ChatMessageView>(name);
            view.timestampLabel = Child<FormattedLocalizedLabel>("Timestamp", view.transform);
            view.keyForSeconds = "UI_CHAT_SECONDS";
            view.keyForMinutes = "UI_CHAT_MINUTES";
            view.keyForHours = "UI_CHAT_HOURS";
            return view.gameObject;
        }

        /// <summary>
        /// An ObjectPool on the scene root, named as given, that holds the template object.
        /// </summary>
        private ObjectPool Pool(string name, GameObject prefab)
        {
            var pool = Add<ObjectPool>(name);
            pool.prefab = prefab;
            return pool;
        }

        /// <summary>
        /// Creates a child Button under the given name, wires the click handler and returns the
        /// button, so callers can keep it or its GameObject.
        /// </summary>
        private static Button Button(Component parent, string name, UnityAction onClick)
        {
            var button = Child<Button>(name, parent.transform);
            button.onClick.AddListener(onClick);
            return button;
        }

        // A serialized field the scene would set, private in its class or a base class.
        private static void Set(object target, string field, object value)
        {
            System.Type type = target.GetType();
            // Reflection never returns private fields declared on a base type, so the loop climbs
            // BaseType until some class declares the field; the field must exist somewhere up that
            // chain.
            while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
                type = type.BaseType;
            type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        /// <summary>
        /// Gives RoomsInstaller its characters controller, whose pool maps character ids to
        /// templates CreateCombat made, so terminator maps to Prefabs/Terminator.
        /// </summary>
        private void CreateRooms()
        {
            var installer = _scene.GetComponentInChildren<RoomsInstaller>(true);
            installer.charactersController = Add<CharactersController>("CharactersController");
            var characters = installer.charactersController.pool = installer.charactersController.gameObject.AddComponent<PoolByType>();
            // Transform.Find matches the template names as direct children of the prefab root.
            foreach (var character in new[] { ("Character", "Character"), ("terminator", "Terminator"), ("white_rapper", "WhiteRapper") })
                characters.Add(character.Item1, _prefabs.Find(character.Item2));
            var finishRoom = AddMenu<FinishRoomPopup>("UI_FinishRoomPopup");
            finishRoom.descriptionLabel = Child<FormattedLocalizedLabel>("Description", finishRoom.transform);
            finishRoom.descriptionLabel.key = "UI_FINISH_ROOM_DESCRIPTION";
            Button(finishRoom, "AcceptButton", finishRoom.OnAcceptButtonClicked);
            Button(finishRoom, "RefuseButton", finishRoom.OnRefuseButtonClicked);
        }

        /// <summary>
        /// Reads an embedded resource of this assembly by its exact manifest name and wraps the
        /// text in a TextAsset named after the file without its extension, so GameData.json gives
        /// GameData; the using block disposes the reader.
        /// </summary>
        public static TextAsset LoadText(string fileName)
        {
            using (var reader = new StreamReader(typeof(Main).Assembly.GetManifestResourceStream(fileName)))
                return new TextAsset(reader.ReadToEnd()) { name = Path.GetFileNameWithoutExtension(fileName) };
        }

        /// <summary>
        /// The UI root gets a RectTransform and a UIElement whose elementName equals the object
        /// name, for example UI_ChatMenu, before T is added.
        /// </summary>
        private T AddMenu<T>(string elementName) where T : Menu
        {
            var go = new GameObject(elementName, typeof(RectTransform));
            go.transform.SetParent(_scene, false);
            go.AddComponent<UIElement>().elementName = elementName;
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Works like Add, but parents the object under the inactive prefab root.
        /// </summary>
        private T Prefab<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(_prefabs, false);
            T component = go.GetComponent<T>();
            return component != null ? component : go.AddComponent<T>();
        }

        /// <summary>
        /// A new GameObject always has a Transform, which AddComponent can't add again, so the
        /// GetComponent check returns it for Add&lt;Transform&gt; and adds any other T.
        /// </summary>
        private T Add<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(_scene, false);
            T component = go.GetComponent<T>();
            return component != null ? component : go.AddComponent<T>();
        }
    }
}
