/*
 * Reads GameData.json once through the JSON system into templates, player state and texts, and
 * hands the texts to the localization system. It binds these models, including the player's user
 * under two UserModel types, each with and without the localplayer id. It then binds the server
 * time controller, the server calls, the warehouses and factories, and the room systems. It also
 * builds the base camp during install by turning the player's buildings, improvements and rooms
 * into models registered in their warehouses. Because it binds itself as IInitializable, its
 * Initialize runs after the container is built and initializes the room system.
 */
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.json;
using Zaltanix.Core.Game.Base.System;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Game;
using Zaltanix.Zombies.Calls.RoomService.Calls;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Systems.Rooms;
using Zaltanix.Zombies.Utils.Localization;
using Zenject;
using System.Collections.Generic;
using CoreCharacter = zaltanix.core.model.character.Character;

namespace Zaltanix.Zombies.Installers
{
    // The game data (templates and the player's state, as the server sends them at login), the model built from it,
    // the server calls, and the systems that run the base camp's rooms.
    public class RoomsInstaller : MonoInstaller, IInitializable
    {
        /// <summary>
        /// The shape the JSON text is read into: templates, player state, and texts grouped by
        /// localization category.
        /// </summary>
        private class GameData
        {
            public GameStaticModel templates;
            public GameDynamicModel player;
            public IDictionary<LocalizationSystem.ECategory, IDictionary<string, string>> texts;
        }

        /// <summary>
        /// Assigned by Main before the context runs, then bound as an instance.
        /// </summary>
        public CharactersController charactersController;

        public override void InstallBindings()
        {
            // The JSON system is resolved right after its binding; AsSingle makes it the same
            // instance that later consumers get.
            Container.Bind<IJsonSystem>().To<JsonSystem>().AsSingle();
            var data = Container.Resolve<IJsonSystem>().DeserializeObject<GameData>(Main.LoadText("GameData.json").text);
            LocalizationSystem.SetTexts(data.texts);

            Container.Bind<GameStaticModel>().FromInstance(data.templates);
            // The player model is bound under both its class and its interface, each with the
            // localplayer id.
            Container.Bind<GameDynamicModel>().WithId("localplayer").FromInstance(data.player);
            Container.Bind<IGameDynamicModel>().WithId("localplayer").FromInstance(data.player);
            // The same user object is bound under both UserModel names, each with and without the
            // localplayer id, so every one of these injections gets that one object.
            Container.Bind<UserModel>().FromInstance(data.player.user);
            Container.Bind<UserModel>().WithId("localplayer").FromInstance(data.player.user);
            Container.Bind<zaltanix.corebase.user.UserModel>().FromInstance(data.player.user);
            Container.Bind<zaltanix.corebase.user.UserModel>().WithId("localplayer").FromInstance(data.player.user);
            Container.Bind<UserController>().AsSingle();

            // NonLazy creates the time controller, on its own new GameObject, when the container
            // starts rather than on first use.
            Container.Bind<ServerTimeController>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            // FromResolve points ITimeProvider at that same controller instead of creating a
            // second component.
            Container.Bind<ITimeProvider>().To<ServerTimeController>().FromResolve();
            Container.Bind<CallFactory>().AsSingle();
            // Transient: every resolve of a call type gives a new call object.
            Container.Bind<CallCreate>().AsTransient();
            Container.Bind<CallBuild>().AsTransient();
            Container.Bind<CallBuildInstantly>().AsTransient();
            Container.Bind<CallCollect>().AsTransient();
            Container.Bind<CallUpdateLayout>().AsTransient();
            Container.Bind<CallUpdateWorkers>().AsTransient();
            Container.Bind<CallUpdateFighters>().AsTransient();
            Container.Bind<CallCreateImprovement>().AsTransient();
            Container.Bind<CallCreateImprovementInstantly>().AsTransient();
            Container.Bind<CallUpgradeImprovement>().AsTransient();
            Container.Bind<CallUpgradeImprovementInstantly>().AsTransient();
            Container.Bind<CallUpdateInternalLayout>().AsTransient();

            Container.Bind<IWarehouse<Building>>().FromInstance(new Warehouse<Building>());
            Container.Bind<IWarehouse<RoomImprovement>>().FromInstance(new Warehouse<RoomImprovement>());
            // The room warehouse is given each room's ResolveReferences as its callback.
            Container.Bind<IWarehouse<RoomModel>>().FromInstance(new Warehouse<RoomModel>(room => room.ResolveReferences()));
            // The callback casts the entry to Character and sets its Skill from the skill
            // warehouse, found by the template's skill id. That warehouse is resolved from the
            // container when the callback runs, and MenusInstaller is the one that binds it. Every
            // entry must be a Character for the cast to hold.
            Container.Bind<IWarehouse<CoreCharacter>>().FromInstance(new Warehouse<CoreCharacter>(character => ((Character)character).Skill = Container.Resolve<IWarehouse<Skill>>().Find(((Character)character).Template.skill)));
            // Factories: a RoomModel from its static and dynamic models, a copy factory from an
            // existing RoomModel, and a RoomImprovement from its two models.
            Container.BindFactory<RoomStaticModel, RoomDynamicModel, RoomModel, RoomModel.Factory>();
            Container.BindFactory<RoomModel, RoomModel, RoomModel.CopyFactory>();
            Container.BindFactory<RoomImprovementStaticModel, RoomImprovementDynamicModel, RoomImprovement, RoomImprovement.Factory>();

            Container.Bind<BuildingsController>().AsSingle();
            Container.Bind<BuildingSystem>().AsSingle();
            Container.Bind<RoomSystem>().AsSingle();
            Container.Bind<BattleController>().AsSingle();
            Container.Bind<SeasonSystem>().AsSingle();
            Container.Bind<CharactersController>().FromInstance(charactersController);
            // LoadBaseCamp runs now, during install, so the warehouses and factories it resolves
            // must already be bound above.
            Container.Bind<BaseCamp>().FromInstance(LoadBaseCamp(data.templates, data.player));
            // Binding itself as IInitializable makes Zenject call Initialize after all installers
            // have run.
            Container.Bind<IInitializable>().FromInstance(this);
        }

        public void Initialize()
        {
            // The room system is initialized only once every binding, including MenusInstaller's,
            // is in place.
            Container.Resolve<RoomSystem>().Initialize();
        }

        /// <summary>
        /// Registers buildings, then improvements, then rooms, each under its id, and adds every
        /// room to a new base camp.
        /// </summary>
        private BaseCamp LoadBaseCamp(GameStaticModel templates, GameDynamicModel player)
        {
            var buildings = Container.Resolve<IWarehouse<Building>>();
            foreach (BuildingDynamicModel building in player.buildings.Values)
                buildings.Register(building.id, new Building(templates.GetBuilding(building.templateId), building));

            var improvements = Container.Resolve<IWarehouse<RoomImprovement>>();
            var improvementFactory = Container.Resolve<RoomImprovement.Factory>();
            foreach (RoomImprovementDynamicModel improvement in player.room_improvements.Values)
                improvements.Register(improvement.id, improvementFactory.Create(templates.GetRoomImprovement(improvement.templateId), improvement));

            var rooms = Container.Resolve<IWarehouse<RoomModel>>();
            var roomFactory = Container.Resolve<RoomModel.Factory>();
            var faction = Container.ResolveId<Faction>("player");
            // The base camp's width, height and ground level come from the configuration
            // templates.
            var baseCamp = new BaseCamp(templates.configuration.base_camp_width, templates.configuration.base_camp_height, templates.configuration.ground_level);
            foreach (RoomDynamicModel room in player.rooms.Values)
            {
                // The factory builds each room from its template and data; it is then put in the
                // player faction and given the building template that its room template names.
                RoomModel model = roomFactory.Create(templates.GetRoom(room.templateId), room);
                model.Faction = faction;
                model.SetBuildingTemplate(templates.GetBuilding(model.Template.building_static_id));
                rooms.Register(model.Id, model);
                baseCamp.AddRoom(model);
            }

            // Called once, after the loop has registered every room.
            rooms.ResolveAllReferences();
            return baseCamp;
        }
    }
}
