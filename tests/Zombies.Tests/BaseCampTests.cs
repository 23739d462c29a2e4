/*
 * xUnit tests that start the game with Game.Start and then drive the base camp's rooms, sectors,
 * improvements and menus, partly through the resolved controllers and partly through simulated
 * pointer drags on a grid. Game.Frames advances the game between steps. Results are checked on
 * models, views and scene objects, while server calls, audio cues and logged messages are checked
 * through Game.Count. Most tests end with Game.NoErrors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Controllers.Skills;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Systems.Rooms;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Behaviours.Rooms;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using Zaltanix.Zombies.Views.Rooms.Sectors;
using zaltanix.ui;
using Zenject;

namespace Zombies.Tests
{
    public class BaseCampTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test method, so this runs once per
        /// test, and that test's helpers resolve everything from the container it returns.
        /// </summary>
        private readonly DiContainer _container = Game.Start();

        /// <summary>
        /// These properties resolve from the container on every use and cache nothing.
        /// </summary>
        private BaseCamp BaseCamp => _container.Resolve<BaseCamp>();
        private RoomController Rooms => _container.Resolve<RoomController>();
        private RoomImprovementsController Improvements => _container.Resolve<RoomImprovementsController>();
        private BaseCampController BaseCampController => _container.Resolve<BaseCampController>();
        private RoomModel Room(string id) => BaseCamp.GetRoomById(id);
        /// <summary>
        /// Goes from a room id and an improvement template to that improvement's view. It gives
        /// null when the controller holds no view for it, which the editable-view check further
        /// down relies on.
        /// </summary>
        private RoomImprovementView Improvement(string room, string template) => Improvements.FindView(Room(room).GetImprovement(template));

        // The pointer, as the player's finger: pressed on one grid cell, moved to another, released.
        private static void Drag(MouseToGrid grid, Vector2 from, Vector2 to)
        {
            Point(grid, from);
            Input.PressMouseButton(0);
            // A frame is run after each change, so the press, the move and the release each fall
            // in a frame of their own.
            Game.Frames(1);
            Point(grid, to);
            Game.Frames(1);
            Input.ReleaseMouseButton(0);
            Game.Frames(1);
        }

        private static void Point(MouseToGrid grid, Vector2 cell)
        {
            // Aims at the middle of the cell by adding half a cell width and half a cell height to
            // the world position the grid gives for it. The result is then turned into screen
            // pixels through the main camera, because input arrives in that form.
            Vector3 centre = grid.ConvertToWorldPosition(cell) + new Vector3(grid.cellWidth / 2, grid.cellHeight / 2, 0);
            Input.mousePosition = Camera.main.WorldToScreenPoint(centre);
        }

        /// <summary>
        /// Every placeholder is made on row 5, the row the starting rooms are checked on, and only
        /// its column comes from the caller. The same x and 5 must then be passed to PlaceRoom.
        /// </summary>
        private RoomModel Placeholder(string template, int x) => _container.Resolve<RoomSystem>().CreateRoomPlaceholder(_container.Resolve<GameStaticModel>().GetRoom(template), x, 5);

        private T Menu<T>(string name) where T : Menu => _container.Resolve<MenuProvider>().GetMenuNow<T>(name);

        [Fact]
        public void ShowsEachRoomLaidOutFromItsModel()
        {
            RoomModel hq = Room("ROOM-headquarters");
            RoomView view = Rooms.FindView(hq);

            // Assert.Equal compares vectors through the exact IEquatable Equals, not the tolerant
            // ==, so these positions must match exactly.
            Assert.Equal(new Vector3(18f, 17.5f, 0f), view.transform.position);
            SectorView sector = _container.Resolve<SectorController>().Find(s => s.Id == hq.GetSector(2, 1).Id);
            Assert.Equal(view.transform.position + new Vector3(8f, 3.5f, 0f), sector.transform.position);
            Assert.Equal(view.GridToGroundPosition(Vector2.zero), Improvement("ROOM-headquarters", "cannon").transform.position);
            Assert.Equal("headquarters_1", view.GetComponent<RoomFramesLogic>().Frames[0].sharedMesh.name);
            Assert.NotNull(Rooms.FindView(Room("ROOM-orchard")).GetComponent<ResourcesProduction>());
            // Places the two room types the camp lacks, so that all six view classes can be
            // checked in one go.
            foreach (var (template, x) in new[] { ("fake_warehouse", 0), ("flame_room", 9) })
                BaseCampController.PlaceRoom(BaseCamp, Placeholder(template, x), x, 5, true);
            // The expected order lists the four starting rooms first and then the two placed ones
            // in placement order, so this also pins the camp's enumeration order.
            Assert.Equal(new[] { typeof(HeadquartersView), typeof(JunkyardView), typeof(OrchardView), typeof(MachineGunRoomView), typeof(FakeWarehouseView), typeof(FlameRoomView) }, BaseCamp.Select(room => Rooms.FindView(room).GetType()));
            // The wall is only shown and never placed in the camp. The cast throws if Show picks
            // another view class for the exterior_wall template.
            var wall = (ExteriorWallView)Rooms.Show(Placeholder("exterior_wall", 11), BaseCampController.transform);
            Assert.NotNull(wall.rightWall.GetComponent<MeshRenderer>());

            view.EnableFogOfWar();
            // Frames are run so the view can apply the fog before its flag and material are
            // checked.
            Game.Frames(15);

            Assert.True(view.IsFogOfWarEnabled);
            Assert.Same(view.fogOfWarMaterial, view.GetComponentInChildren<MeshRenderer>().sharedMaterial);
            Game.NoErrors();
        }

        [Fact]
        public void PlacesANewRoomDraggedWithTheBuilder()
        {
            RoomModel placeholder = Placeholder("junkyard", 0);
            // The placeholder is put in the camp before the builder opens on it; the drag then
            // carries it from column 0 to column 9 on the base camp's grid.
            BaseCampController.PlaceRoom(BaseCamp, placeholder, 0, 5, true);
            RoomBuilderView builder = _container.Resolve<RoomBuilderController>().Show(new RoomBuilder { room = placeholder });

            Drag(BaseCampController.View.mouseToGrid, new Vector2(0, 5), new Vector2(9, 5));
            Assert.True(builder.SaveChanges(false));
            // The frames let the built room take the placeholder's place before the checks.
            Game.Frames(3);

            RoomModel built = BaseCamp.GetRoom(9, 5);
            // Saving creates a new model at (9,5), so the placeholder's model and view are dropped
            // and its old cell (0,5) is left empty.
            Assert.NotSame(placeholder, built);
            Assert.Null(BaseCamp.GetRoom(0, 5));
            Assert.Null(Rooms.FindView(placeholder));
            Assert.NotNull(Rooms.FindView(built));
            Assert.NotNull(_container.Resolve<RoomBuildingInfoController>().Find(room => room == built));
            Assert.False(builder.gameObject.activeSelf);
            Assert.Equal(1, Game.Count("#Server# CallCreate answered 0"));
            Game.NoErrors();

            RoomModel refused = Placeholder("junkyard", 0);
            BaseCampController.PlaceRoom(BaseCamp, refused, 0, 5, true);
            // SaveChanges still returns true when the server refuses. No frames run here, so the
            // test expects the placeholder to be gone, and error code 5 to be logged once, as soon
            // as the call returns.
            Assert.True(_container.Resolve<RoomBuilderController>().Show(new RoomBuilder { room = refused }).SaveChanges(false));
            Assert.Null(BaseCamp.GetRoom(0, 5));
            Assert.Null(Rooms.FindView(refused));
            Assert.Equal(1, Game.Count("ErrorCode: 5"));
        }

        [Fact]
        public void MovesARoomDraggedWithTheEditorAndSavesTheLayout()
        {
            RoomModel junkyard = Room("ROOM-junkyard");
            var editors = _container.Resolve<RoomEditorController>();
            BaseCampController.View.EnterEditMode();
            // Edit mode is entered and an editor opened for the junkyard, which starts at column
            // 2, before the drag picks it up there.
            editors.Show(new RoomEditor(junkyard, true));

            Drag(BaseCampController.View.mouseToGrid, new Vector2(2, 5), new Vector2(0, 5));
            // No save is called; leaving edit mode is what commits the move, and one layout call
            // to the server is expected from it.
            BaseCampController.View.EnterManagementMode();
            Game.Frames(2);

            Assert.Equal(0, junkyard.X);
            // The room now covers at least columns 0 to 1 and rows 5 to 6, and its old cell (3,5)
            // is empty.
            Assert.Same(junkyard, BaseCamp.GetRoom(1, 6));
            Assert.Null(BaseCamp.GetRoom(3, 5));
            Assert.Null(editors.Find(editor => editor.room == junkyard));
            // Column 0 lands at world x 2 here, while the headquarters, whose view sits at 18, is
            // on column 4. This fits 4 world units per column.
            Assert.Equal(new Vector3(2f, 17.5f, 0f), Rooms.FindView(junkyard).transform.position);
            Assert.Equal(1, Game.Count("#Audio# Play UI-MoveBuilding"));
            Assert.Equal(1, Game.Count("#Server# CallUpdateLayout answered 0"));
            Game.NoErrors();
        }

        [Fact]
        public void AnswersRoomQueriesAndDrivesFramesSectorsAndSkills()
        {
            RoomModel hq = Room("ROOM-headquarters");
            var sectors = _container.Resolve<SectorController>();

            Assert.True(Rooms.CanBeUpgraded(Room("ROOM-junkyard")));
            Assert.False(Rooms.CanBeUpgraded(hq));
            var player = _container.ResolveId<Faction>("player");
            // The player faction is made its own friend. IsFriend on two rooms is then expected to
            // follow that relationship.
            _container.Resolve<FactionsSystem>().SetRelationship(player, player, FactionsSystem.ERelationship.Friend);
            Assert.True(Rooms.IsFriend(hq, Room("ROOM-orchard")));
            Assert.Equal("t_test_room_orchard_2_2", Rooms.CreateRoomTemplate("t", "orchard", 2, 2).id);
            Assert.Equal("t_dm_test_room", Rooms.CreateRoomDynamicModel("t", 0, 0).id);
            Assert.Equal("headquarters_2", _container.Resolve<RoomFramesController>().GetFramesByRoomType("headquarters", 7)[0].sharedMesh.name);
            // 3700 seconds is 1 hour, 1 minute and 40 seconds; the seconds are left out of the
            // text.
            Assert.Equal("1h 1m", _container.Resolve<RoomSystem>().FormatBuildingTime(3700));
            Assert.Equal(Vector2.one, _container.Resolve<SkillController>().GetScreenScale());

            sectors.Highlight(hq.GetSector(0, 0).Id, true);
            Assert.True(sectors.Find(s => s.Id == hq.GetSector(0, 0).Id).HighlightMeshObject.activeSelf);

            RoomView view = Rooms.FindView(hq);
            // Making the view editable removes its improvement views, so the cannon lookup gives
            // null. FreeView then reports true and drops the room view itself.
            Rooms.SetViewAsEditable(view);
            Assert.Null(Improvement("ROOM-headquarters", "cannon"));
            Assert.True(Rooms.FreeView(hq));
            Assert.Null(Rooms.FindView(hq));
            Game.NoErrors();
        }

        [Fact]
        public void ShowsImprovementsByTypeThatFightTakeDamageDieAndArePlundered()
        {
            RoomImprovementView cannon = Improvement("ROOM-headquarters", "cannon");
            RoomImprovementView machinegun = Improvement("ROOM-machinegun", "machinegun");
            RoomImprovementView crate = Improvement("ROOM-headquarters", "materialCrate");
            Assert.IsType<CannonImprovementView>(cannon);
            Assert.IsType<MachinegunImprovementView>(machinegun);
            Assert.IsType<MaterialCrateImprovementView>(crate);
            RoomView hq = Rooms.FindView(Room("ROOM-headquarters"));
            // These four views are only created on the headquarters view from their templates and
            // are never added to a room model.
            foreach (var (id, type) in new[] { ("grenade_launcher", typeof(GrenadeLauncherImprovementView)), ("flame_thrower", typeof(FlameThrowerImprovementView)), ("trap", typeof(TrapImprovementView)), ("barbed_wire", typeof(BarbedWireImprovementView)) })
                Assert.IsType(type, hq.CreateImprovementView(_container.Resolve<GameStaticModel>().GetRoomImprovement(id), new RoomImprovementDynamicModel { id = id, templateId = id, room_id = hq.Model.Id }));
            RoomModel warehouse = Placeholder("fake_warehouse", 0);
            BaseCampController.PlaceRoom(BaseCamp, warehouse, 0, 5, true);
            Rooms.FindView(warehouse).ActivateImprovementColliders();
            // Activating the colliders is expected to show the warehouse crate's decoy object.
            Assert.True(((FakeCrateImprovementView)Improvements.FindView(warehouse.MainImprovement)).DecoyCrateObj.activeSelf);

            var player = _container.ResolveId<Faction>("player");
            var rival = _container.ResolveId<Faction>("rival");
            _container.Resolve<FactionsSystem>().SetRelationship(player, rival, FactionsSystem.ERelationship.Enemy);
            // Enmity is set in both directions, so each side treats the other as an enemy.
            _container.Resolve<FactionsSystem>().SetRelationship(rival, player, FactionsSystem.ERelationship.Enemy);
            machinegun.Model.Faction = rival;
            // Moved to the rival faction and placed 2 units right of the cannon, the machine gun
            // becomes a target.
            machinegun.SetPosition(cannon.Position + Vector3.right * 2f);
            Game.Frames(20);

            // Over those 20 frames the cannon is expected to deal exactly 40 damage, and that
            // number is shown.
            Assert.Equal(machinegun.Model.HealthPointsCapacity - 40f, machinegun.Health.HealthPoints);
            Assert.Contains(Object.FindObjectsOfType<NumberDisplayer>(), number => number.label.text == "40");
            BaseCampController.PlaceRoom(BaseCamp, Placeholder("flame_room", 9), 9, 5, false);
            // The flame room is first placed as a placeholder without a server call, and then
            // created on the same cell (9,5) through RoomSystem.
            RoomModel flameRoom = _container.Resolve<RoomSystem>().Create(9, 5, "flame_room");
            Game.Frames(2);
            var thrower = Assert.IsType<FlameThrowerImprovementView>(Improvements.FindView(flameRoom.MainImprovement));
            machinegun.SetPosition(thrower.Position + Vector3.right * 2f);
            float health = machinegun.Health.HealthPoints;
            Game.Frames(25);
            Assert.True(machinegun.Health.HealthPoints < health);

            // A battle is started before the lethal hits. The test expects the machine gun to be
            // disabled, and the headquarters marked plundered with its id shown in the gameplay
            // menu.
            _container.Resolve<BattleController>().StartBattle(new BattleModel());
            machinegun.Health.ApplyDamage(cannon, 1000f);
            crate.Health.ApplyDamage(machinegun, 10000f);

            Assert.False(machinegun.gameObject.activeSelf);
            Assert.True(Room("ROOM-headquarters").hasBeenPlundered);
            Assert.Equal("ROOM-headquarters", Menu<GameplayMenu>("UI_GameplayMenu").plunderLabel.text);
            Game.NoErrors();
        }

        [Fact]
        public void EditsTheImprovementLayoutAndSavesIt()
        {
            RoomModel hq = Room("ROOM-headquarters");
            BaseCampController.View.SelectRoomOnMainMenu(hq);
            // The room is selected on the main menu before its improvement editor opens. The click
            // on cell (0,0) then picks the cannon for the rotate button and the drag.
            BaseCampController.View.EnterRoomImprovementsEditMode(hq, null);
            var menu = Menu<EditImprovementsMenu>("UI_EditImprovementsMenu");
            RoomImprovementView cannon = Improvement("ROOM-headquarters", "cannon");

            menu.ClickOnRoom(Vector2.zero);
            menu.transform.Find("_rotateButtonTransform").GetComponent<Button>().onClick.Invoke();
            Drag(Rooms.FindView(hq).mouseToGrid, Vector2.zero, Vector2.right);
            menu.transform.Find("SaveButton").GetComponent<Button>().onClick.Invoke();
            Game.Frames(2);

            // One press of the rotate button leaves the cannon facing Left, and the drag to cell
            // (1,0) frees (0,0).
            Assert.Equal(RoomImprovement.EOrientation.Left, cannon.Model.Orientation);
            Assert.Equal(1, cannon.Model.X);
            Assert.Same(cannon.Model, hq.GetImprovement(1, 0));
            Assert.Null(hq.GetImprovement(0, 0));
            Assert.False(menu.IsVisible);
            Assert.Equal(1, Game.Count("#Server# CallUpdateInternalLayout answered 0"));

            BaseCampController.View.EnterRoomImprovementsEditMode(hq, null);
            menu.ClickOnRoom(Vector2.right);
            Drag(Rooms.FindView(hq).mouseToGrid, Vector2.right, Vector2.one);
            menu.transform.Find("SaveButton").GetComponent<Button>().onClick.Invoke();
            // The move to cell (1,1) does not take: after saving, the cannon stays at (1,0) in
            // both the model and the view.
            Assert.Same(cannon.Model, hq.GetImprovement(1, 0));
            Assert.Equal(Rooms.FindView(hq).GridToGroundPosition(Vector2.right), cannon.transform.position);

            // The crate takes the cannon's first cell, then the cannon moves on: the crate stays.
            RoomImprovementView crate = Improvement("ROOM-headquarters", "materialCrate");
            BaseCampController.View.EnterRoomImprovementsEditMode(hq, null);
            // The crate's start cell is read from its model, so the loop works wherever the crate
            // begins on row 0.
            foreach (var (from, to) in new[] { (new Vector2(crate.Model.X, 0), Vector2.zero), (Vector2.right, new Vector2(2, 0)) })
            {
                menu.ClickOnRoom(from);
                Drag(Rooms.FindView(hq).mouseToGrid, from, to);
            }
            menu.transform.Find("SaveButton").GetComponent<Button>().onClick.Invoke();
            Assert.Same(crate.Model, hq.GetImprovement(0, 0));
            Assert.Same(cannon.Model, hq.GetImprovement(2, 0));
            Game.NoErrors();
        }

        [Fact]
        public void ListsImprovementSlotsBuildsOneAndOpensTheEditor()
        {
            RoomModel junkyard = Room("ROOM-junkyard");
            var panel = Object.FindObjectOfType<ImprovementsWidget>();
            BaseCampController.View.SelectRoomOnMainMenu(junkyard);

            var widgets = panel.GetComponentsInChildren<RoomImprovementWidgetView>();
            // The panel lists the junkyard's slots in this order, so index 1 is the workbench.
            Assert.Equal(new[] { "barbed_wire", "workbench" }, widgets.Select(w => w.StaticModel.id));
            RoomImprovementWidgetView workbench = widgets[1];
            workbench.button.onClick.Invoke();
            var info = panel.GetComponentInChildren<ImprovementInfoWidget>();
            info.transform.Find("UpgradeButton").GetComponent<Button>().onClick.Invoke();
            Game.Frames(2);

            Assert.Same(junkyard.GetImprovement("workbench"), workbench.Model);
            Assert.Equal("1", workbench.levelLabel.text);
            Assert.Equal(1, Game.Count("#Server# CallCreateImprovement answered 0"));
            Assert.NotNull(Improvements.FindView(workbench.Model));
            // No frames run here, yet the second upgrade is expected to show level 2 at once and
            // to hide the upgrade button.
            info.upgradeButton.onClick.Invoke();
            Assert.Equal("2", workbench.levelLabel.text);
            Assert.False(info.upgradeButton.gameObject.activeSelf);

            panel.transform.Find("EditButton").GetComponent<Button>().onClick.Invoke();
            Assert.True(Menu<EditImprovementsMenu>("UI_EditImprovementsMenu").IsVisible);
            Game.NoErrors();
        }

        [Fact]
        public void RefusesAnInvalidPlacementAndRestoresTheRoom()
        {
            RoomModel junkyard = Room("ROOM-junkyard");
            var editors = _container.Resolve<RoomEditorController>();
            RoomEditorView editor = editors.Show(new RoomEditor(junkyard, true));
            RoomView view = Rooms.FindView(junkyard);
            Vector3 home = view.transform.position;

            Drag(BaseCampController.View.mouseToGrid, new Vector2(2, 5), new Vector2(3, 5));
            // One column to the right the junkyard would cover the headquarters' cell, and the
            // view reports the spot as invalid. SaveChanges then refuses, and CancelChanges must
            // restore the room.
            Assert.False(view.IsValid);
            Assert.False(editor.SaveChanges());
            editor.CancelChanges();

            Assert.Equal(2, junkyard.X);
            Assert.Equal(home, view.transform.position);
            Assert.Same(junkyard, BaseCamp.GetRoom(3, 5));
            // After the cancel the junkyard holds (3,5) again, and the headquarters keeps (4,5).
            Assert.Same(Room("ROOM-headquarters"), BaseCamp.GetRoom(4, 5));
            Assert.Null(editors.Find(e => e.room == junkyard));

            RoomModel unshown = Placeholder("junkyard", 0);
            editors.Show(new RoomEditor(unshown, true));
            _container.Resolve<RoomBuilderController>().Show(new RoomBuilder { room = unshown });
            // The placeholder was never placed, so the editor and the builder each find no view,
            // and each logs this message once.
            Assert.Equal(2, Game.Count("Could not find view for room"));
            Game.NoErrors();
        }
    }
}
