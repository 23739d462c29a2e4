/*
 * Tests for the room system: placeholders, creating, upgrading, cancelling and instantly finishing
 * rooms, production and collection, worker and defender assignment, layouts, improvements, the
 * finish-room popup, and refused or unaffordable operations. Start boots the game, resolves the
 * room system and the user controller, and subscribes a single list to every room event type.
 * Events<T> can then filter what was published, in publish order. Server calls are read back from
 * GameServer.Received. The resource arithmetic in the asserts assumes the starting amounts of the
 * booted game: 1000 tokens, 50 gems, 300 materials and one builder.
 */
using System.Collections.Generic;
using System.Linq;
using Server;
using UnityEngine.UI;
using Xunit;
using zaltanix.buildings;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Calls.RoomService.Calls;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems.Rooms;
using Zaltanix.Zombies.Systems.Rooms.Events;
using Zaltanix.Zombies.UI.Menus;
using zaltanix.ui;
using Zenject;
using CoreCharacter = zaltanix.core.model.character.Character;

namespace Zombies.Tests
{
    public class RoomTests
    {
        /// <summary>
        /// These fields are set by Start, which every test must call first. xUnit builds a new
        /// instance for each test, so _events never carries events over from another test.
        /// </summary>
        private DiContainer _container;
        private RoomSystem _rooms;
        private UserController _user;
        private readonly List<IMessageBusEvent> _events = new List<IMessageBusEvent>();

        /// <summary>
        /// The bus is resolved from the container that Game.Start just returned, so the
        /// subscriptions must come after it. Events published during startup are not captured.
        /// </summary>
        private void Start()
        {
            _container = Game.Start();
            _rooms = _container.Resolve<RoomSystem>();
            _user = _container.Resolve<UserController>();
            var bus = _container.Resolve<IMessageBusGlobalSubscriber>();
            bus.Subscribe<RoomBuildStartedEvent>(_events.Add);
            bus.Subscribe<RoomBuildInstantlyEvent>(_events.Add);
            bus.Subscribe<RoomBuildFinishedEvent>(_events.Add);
            bus.Subscribe<RoomBuildFinishInstantlyEvent>(_events.Add);
            bus.Subscribe<RoomOperationFailedEvent>(_events.Add);
            bus.Subscribe<RoomResourcesProducedEvent>(_events.Add);
            bus.Subscribe<RoomResourcesCollectedEvent>(_events.Add);
            bus.Subscribe<RoomWorkersUpdatedEvent>(_events.Add);
            bus.Subscribe<RoomFightersUpdatedEvent>(_events.Add);
            bus.Subscribe<RoomImprovementBuildStartedEvent>(_events.Add);
            bus.Subscribe<RoomImprovementBuildInstantlyEvent>(_events.Add);
            bus.Subscribe<RoomLayoutUpdatedEvent>(_events.Add);
            bus.Subscribe<SyncErrorEvent>(_events.Add);
        }

        /// <summary>
        /// Tests rely on Find returning null for an id that is not registered, as with a
        /// placeholder.
        /// </summary>
        private RoomModel Room(string id) => _container.Resolve<IWarehouse<RoomModel>>().Find(id);

        private RoomStaticModel Template(string id) => _container.Resolve<GameStaticModel>().GetRoom(id);

        private List<T> Events<T>() => _events.OfType<T>().ToList();

        /// <summary>
        /// Returns null when no call of type T was received, which the collection test relies on.
        /// </summary>
        private T LastCall<T>() => GameServer.Received.OfType<T>().LastOrDefault();

        /// <summary>
        /// Builds a character with one production boost factor of 0.5 and assigns it to the room.
        /// It is registered under id in the character warehouse so that assignments made by id can
        /// find it.
        /// </summary>
        private Character Hire(string id, CharacterStaticModel.ERole role, RoomModel room)
        {
            var template = new CharacterStaticModel { role = (int)role, production_boost_factor = new[] { 0.5f } };
            var character = new Character(template, new zaltanix.core.model.character.CharacterDynamicModel { id = id }, null, null) { AssignedRoom = room };
            _container.Resolve<IWarehouse<CoreCharacter>>().Register(id, character);
            return character;
        }

        [Fact]
        public void PlaceholderShowsTheRoomWithItsMainImprovementAndBuildChecksLevelQuantityAndResources()
        {
            Start();

            RoomModel placeholder = _rooms.CreateRoomPlaceholder(Template("machinegun_room"), 0, 3);

            // A placeholder has level -1 and its main improvement sits in grid cell [1,1] facing
            // left. It is not registered, and no server call is sent for it.
            Assert.Equal(-1, placeholder.Level);
            Assert.Equal("machinegun", placeholder.MainImprovement.TemplateId);
            Assert.Same(placeholder.MainImprovement, placeholder.ImprovementsGrid[1, 1]);
            Assert.Equal(RoomImprovement.EOrientation.Left, placeholder.MainImprovement.Orientation);
            Assert.Null(Room(placeholder.Id));
            Assert.Empty(GameServer.Received);
            Assert.True(_rooms.CanBuild(Template("machinegun_room"), 0));
            Assert.False(_rooms.CanBuild(Template("headquarters"), 0));
            Assert.False(_rooms.CanBuild(Template("builder_guild"), 1));
            // Spending 900 of the 1000 starting tokens leaves 100, too few for the machinegun
            // room.
            _user.SpendResource("tokens", 900);
            Assert.False(_rooms.CanBuild(Template("machinegun_room"), 0));
            Game.NoErrors();
        }

        [Fact]
        public void CreatingARoomSpendsItsCostsAndAWorkerRegistersItAndTellsTheServer()
        {
            Start();

            var baseCamp = _container.Resolve<BaseCampController>();
            RoomModel placeholder = _rooms.CreateRoomPlaceholder(Template("junkyard"), 0, 3);
            Assert.True(baseCamp.PlaceRoom(baseCamp.View.Model, placeholder, 0, 3, false));

            RoomModel room = _rooms.Create(0, 3, "junkyard");
            Game.Frames(2);

            // Creating the junkyard takes 200 tokens (1000 to 800) and the only builder.
            Assert.Equal(800, _user.GetResourceAmount("tokens"));
            Assert.Equal(0, _user.GetResourceAmount("builder"));
            Assert.Same(room, Room(room.Id));
            Assert.True(room.Building.IsBuilding);
            Assert.Equal("junkyard", LastCall<CallCreate>().StaticId);
            Assert.Equal(room.Data.building_id, LastCall<CallCreate>().BuildingId);
            Assert.Same(room, Events<RoomBuildStartedEvent>().Single().Room);
            Assert.Same(room, baseCamp.View.Model.GetRoom(0, 3));
            Assert.NotNull(_container.Resolve<RoomController>().FindView(room));
        }

        [Fact]
        public void UpgradesCancelAndBoostSpendAndGiveBackAsTheRulesSay()
        {
            Start();
            _user.AddResourceAmount("gems", 100);

            Assert.True(_rooms.Build("ROOM-junkyard", 1));
            Assert.Equal(600, _user.GetResourceAmount("tokens"));
            Assert.Equal(100, _user.GetResourceAmount("food"));
            Assert.False(_rooms.Build("ROOM-orchard", 1));
            Assert.Equal(400, _rooms.CancelBuild("ROOM-junkyard"));
            Assert.Equal(1000, _user.GetResourceAmount("tokens"));
            Assert.False(Room("ROOM-junkyard").Building.IsBuilding);

            // The first boost returns 10 and a second one returns 0. The remaining boost time is
            // then 3600.
            Assert.Equal(10, _rooms.BoostProduction("ROOM-junkyard"));
            Assert.Equal(0, _rooms.BoostProduction("ROOM-junkyard"));
            Assert.Equal(3600, _rooms.CalculateRemainingBoostTime("ROOM-junkyard"));

            Assert.True(_rooms.BuildInstantly("ROOM-orchard", 0));
            Game.Frames(2);

            Assert.Equal(1, Room("ROOM-orchard").Level);
            // From 150 gems (50 at start plus 100 added), the boost and the instant orchard build
            // together leave 90.
            Assert.Equal(90, _user.GetResourceAmount("gems"));
            // The single BuildStarted event comes from the junkyard upgrade. The instant orchard
            // build publishes BuildInstantly instead.
            Assert.Equal(1, Events<RoomBuildStartedEvent>().Single().Level);
            Assert.Same(Room("ROOM-orchard"), Events<RoomBuildInstantlyEvent>().Single().Room);
        }

        [Fact]
        public void RoomsProduceAndCollectTheirResources()
        {
            Start();
            RoomModel orchard = Room("ROOM-orchard");
            Hire("farmer", CharacterStaticModel.ERole.Worker, orchard);

            Assert.Equal(0, _rooms.ProduceResources("ROOM-junkyard"));
            // Collecting from the junkyard yields 30 materials, raising them from 300 to 330.
            Assert.Equal(30, _rooms.CollectResources("ROOM-junkyard"));
            Assert.Equal(330, _user.GetResourceAmount("materials"));
            Game.Frames(36, 100f);
            Assert.Equal(45, _rooms.ProduceResourcesCombined("ROOM-orchard"));
            Game.Frames(2);

            Assert.Equal(new[] { 0, 0, 45 }, Events<RoomResourcesProducedEvent>().Select(e => e.Quantity));
            Assert.Equal("materials", Events<RoomResourcesCollectedEvent>().Single().ResourceId);
            Assert.Equal(30, Events<RoomResourcesCollectedEvent>().Single().Quantity);
            Game.NoErrors();
        }

        [Fact]
        public void AssigningWorkersAndDefendersTellsTheServerAndEachRoom()
        {
            Start();
            Character farmer = Hire("farmer", CharacterStaticModel.ERole.Worker, Room("ROOM-orchard"));
            Character guard = Hire("guard", CharacterStaticModel.ERole.Fighter, Room("ROOM-machinegun"));

            // The unregistered id "nobody" does not make the call fail. Only the farmer is sent to
            // the server.
            Assert.True(_rooms.UpdateWorkersAssigment(new[] { "farmer", "nobody" }));
            Assert.True(_rooms.UpdateDefendersAssigment(new[] { "guard" }));
            Game.Frames(2);

            Assert.Equal(new[] { farmer }, LastCall<CallUpdateWorkers>().Workers);
            Assert.Same(Room("ROOM-orchard"), Events<RoomWorkersUpdatedEvent>().Single().Room);
            Assert.Equal(new[] { guard }, Events<RoomFightersUpdatedEvent>().Single().Fighters);
            Assert.Same(farmer, Room("ROOM-orchard").GetWorker(0));
            Game.NoErrors();
        }

        [Fact]
        public void LayoutsAreSentWithTheRoomsAndTheirImprovements()
        {
            Start();

            _rooms.UpdateLayout(_container.Resolve<BaseCamp>());
            Assert.True(_rooms.UpdateInternalLayout("ROOM-headquarters"));
            Assert.False(_rooms.UpdateInternalLayout("ROOM-missing"));
            Game.Frames(2);

            // The layout call carries 4 rooms to move.
            Assert.Equal(4, LastCall<CallUpdateLayout>().RoomsToMove.Count);
            Assert.Same(Room("ROOM-headquarters").Improvements, LastCall<CallUpdateInternalLayout>().Improvements);
            Assert.Same(Room("ROOM-headquarters"), Events<RoomLayoutUpdatedEvent>().Single().Room);
            Game.NoErrors();
        }

        [Fact]
        public void ImprovementsAreBuiltAndUpgradedForTokensOrPremium()
        {
            Start();
            _user.AddResourceAmount("gems", 100);
            RoomModel hq = Room("ROOM-headquarters");

            // The trap is refused at (1,1) and at (2,2) but accepted at (2,1). The cannon can be
            // upgraded once normally and once instantly, and then neither way again.
            Assert.False(_rooms.CreateImprovement("ROOM-headquarters", "trap", 1, 1, 0, RoomImprovement.EOrientation.Right));
            Assert.True(_rooms.CreateImprovement("ROOM-headquarters", "trap", 2, 1, 0, RoomImprovement.EOrientation.Right));
            Assert.False(_rooms.CreateImprovement("ROOM-headquarters", "trap", 2, 2, 0, RoomImprovement.EOrientation.Right));
            Assert.True(_rooms.UpgradeImprovement("ROOM-headquarters", "IMP-cannon"));
            Assert.True(_rooms.UpgradeImprovementInstantly("ROOM-headquarters", "IMP-cannon"));
            Assert.False(_rooms.UpgradeImprovement("ROOM-headquarters", "IMP-cannon"));
            Assert.False(_rooms.UpgradeImprovementInstantly("ROOM-headquarters", "IMP-cannon"));
            Assert.True(_rooms.CreateImprovementInstantly("ROOM-machinegun", "barbed_wire", 2, 0, 0, RoomImprovement.EOrientation.Left));
            Assert.False(_rooms.CreateImprovementInstantly("ROOM-machinegun", "barbed_wire", 2, 1, 0, RoomImprovement.EOrientation.Left));
            Game.Frames(2);

            RoomImprovement trap = hq.Improvements[2];
            Assert.Equal("trap", trap.TemplateId);
            Assert.Same(trap, hq.ImprovementsGrid[1, 0]);
            Assert.Equal(2, hq.GetImprovement("cannon").Level);
            // Tokens fall by 50 and 250 and gems by 50 and 8 over the accepted operations,
            // starting from 1000 tokens and 150 gems.
            Assert.Equal(1000 - 50 - 250, _user.GetResourceAmount("tokens"));
            Assert.Equal(150 - 50 - 8, _user.GetResourceAmount("gems"));
            // The Started events carry level 0 for the new trap and 1 for the cannon upgrade. The
            // instant events carry 2 and 0.
            Assert.Equal(new[] { 0, 1 }, Events<RoomImprovementBuildStartedEvent>().Select(e => e.Level));
            Assert.Equal(new[] { 2, 0 }, Events<RoomImprovementBuildInstantlyEvent>().Select(e => e.Level));
            Game.NoErrors();
        }

        [Fact]
        public void FinishRoomPopupShowsThePremiumCostAndFinishesTheBuildOnAccept()
        {
            Start();
            _rooms.Build("ROOM-junkyard", 1);
            var popup = _container.Resolve<MenuProvider>().GetMenuNow<FinishRoomPopup>("UI_FinishRoomPopup");
            var answers = new List<string>();

            // Accept and refuse callbacks record their order. Refusing first and then showing
            // again checks that the popup can still be accepted afterwards.
            popup.Setup(Room("ROOM-junkyard"), Template("orchard"), () => answers.Add("accept"), () => answers.Add("refuse"));
            popup.Show(true);
            Assert.Equal("5", popup.costAmountLabel.text);
            Assert.Equal("Finish the Junkyard now to build the Orchard?", popup.descriptionLabel.label.text);
            popup.transform.Find("RefuseButton").GetComponent<Button>().onClick.Invoke();
            popup.Show(true);
            popup.transform.Find("AcceptButton").GetComponent<Button>().onClick.Invoke();
            Game.Frames(2);

            Assert.Equal(new[] { "refuse", "accept" }, answers);
            Assert.Equal(1, Room("ROOM-junkyard").Level);
            // Accepting pays the 5 gems shown on the cost label, taking gems from 50 to 45. The
            // finish event reports 300 seconds left.
            Assert.Equal(45, _user.GetResourceAmount("gems"));
            Assert.Equal(300, Events<RoomBuildFinishInstantlyEvent>().Single().RemainingTime);
            Game.NoErrors();
        }

        [Fact]
        public void RoomThatCannotBeAffordedIsRefusedAndNothingIsSpent()
        {
            Start();
            // This leaves 100 tokens, below the 200 the junkyard costs. Create returns null, and
            // tokens, the builder, server calls and events must all stay untouched.
            _user.SpendResource("tokens", 900);

            Assert.Null(_rooms.Create(0, 3, "junkyard"));
            Game.Frames(2);

            Assert.Equal(100, _user.GetResourceAmount("tokens"));
            Assert.Equal(1, _user.GetResourceAmount("builder"));
            Assert.Empty(GameServer.Received);
            Assert.Empty(Events<RoomBuildStartedEvent>());

            // Enough for the flame room, but then too little for its flame thrower.
            _user.AddResourceAmount("tokens", 350);
            int buildings = _container.Resolve<BuildingsController>().Buildings.Count();
            Assert.Null(_rooms.Create(9, 5, "flame_room"));
            // After adding 350 tokens (450 in all), the refused flame room must leave tokens,
            // materials and the builder unchanged and no building left behind. This means any cost
            // taken for the room is given back.
            Assert.Equal((450, 300, 1), (_user.GetResourceAmount("tokens"), _user.GetResourceAmount("materials"), _user.GetResourceAmount("builder")));
            Assert.Equal(buildings, _container.Resolve<BuildingsController>().Buildings.Count());
        }

        [Fact]
        public void BuildFinishesWhenItsTimeIsUp()
        {
            Start();
            _rooms.Build("ROOM-junkyard", 1);

            // FinishBuild is refused while build time remains. The frames with 100f let the time
            // run out, and the two further frames let the server answer arrive.
            Assert.False(_rooms.FinishBuild("ROOM-junkyard"));
            Game.Frames(3, 100f);
            Game.Frames(2);

            Assert.Equal(1, Room("ROOM-junkyard").Level);
            Assert.Equal(1, Events<RoomBuildFinishedEvent>().Single().Level);
            Assert.Equal(1, Game.Count("#Server# CallFinish answered 0"));
            Game.NoErrors();
        }

        [Fact]
        public void RefusedServerAnswerPublishesTheFailureEvent()
        {
            Start();

            // The next server answer is refused with code 500. Build still returns true locally,
            // but the failure event and a SyncErrorEvent follow, and BuildStarted is never
            // published.
            GameServer.RefuseNext(500);
            Assert.True(_rooms.Build("ROOM-junkyard", 1));
            Game.Frames(2);

            RoomOperationFailedEvent failure = Events<RoomOperationFailedEvent>().Single();
            Assert.Equal(("BUILD", 500), (failure.Operation, failure.ErrorCode));
            Assert.Single(Events<SyncErrorEvent>());
            Assert.Empty(Events<RoomBuildStartedEvent>());
            Game.NoErrors();
        }

        [Fact]
        public void CollectingOverCapacityGivesNothing()
        {
            Start();
            // Raises materials to 2000. Collecting at that amount gives 0 and sends no collect
            // call.
            _user.AddResourceAmount("materials", 2000 - 300);

            Assert.Equal(0, _rooms.CollectResources("ROOM-junkyard"));
            Game.Frames(2);

            Assert.Equal(2000, _user.GetResourceAmount("materials"));
            Assert.Null(LastCall<CallCollect>());
            Game.NoErrors();
        }
    }
}
