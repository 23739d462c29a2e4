/*
 * Integration tests that boot the game with Game.Start or Game.Boot, then check the startup task
 * sequence through the resolved container, scene objects and the log lines tagged "#Task#" or
 * "#Restart#". Each test begins with its own Start or Boot call, and tests that use Boot advance
 * frames with Game.Frames before asserting. Some tests call a task component's Run directly with a
 * completion callback instead of waiting for the whole sequence. The inactivity tests move the
 * engine clock with EngineLoop.Pause so that the game sees time away. Shared helpers fetch menus
 * by name, press child buttons, and read the inactivity threshold.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Kernel;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Lightmaping;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.PvE;
using Zaltanix.Zombies.Settings;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Systems.Rooms.Events;
using Zaltanix.Zombies.Systems.Tutorial;
using Zaltanix.Zombies.Tasks;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Menus.Actions;
using Zaltanix.Zombies.UI.Menus.Offer;
using Zaltanix.Zombies.UI.Menus.Seasons;
using Zaltanix.Zombies.Utils.Behaviours;
using zaltanix;
using zaltanix.corebase.user;
using zaltanix.inapp;
using zaltanix.kernel;
using zaltanix.taskmanager;
using zaltanix.ui;
using Zenject;

namespace Zombies.Tests
{
    public class TaskTests
    {
        /// <summary>
        /// Exposes the action's _menu field through Menu so that the last test can compare it with
        /// the menu fetched by name.
        /// </summary>
        private class ShowBaseCampMenuAction : BaseCampMenuAction
        {
            public BaseCampMenu Menu => _menu;
        }

        /// <summary>
        /// MenuProvider is resolved from the container passed in, so a caller can pick the
        /// container of an earlier or a later game.
        /// </summary>
        private static T MenuNamed<T>(DiContainer container, string name) where T : Menu => container.Resolve<MenuProvider>().GetMenuNow<T>(name);

        /// <summary>
        /// Looks the button up under the owner's transform by name and invokes onClick directly,
        /// which skips pointer input; a missing child ends in a NullReferenceException.
        /// </summary>
        private static void Press(Component owner, string button) => owner.transform.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

        /// <summary>
        /// Read from the global injection container on every use, so it follows whichever game was
        /// started last.
        /// </summary>
        private static float InactivityTime => Zaltanix.Zombies.Utils.Injection.InjectionSystem.Zenject.Resolve<ZombiesGameSettings>().INACTIVITY_TIME;

        // Away longer than the inactivity time: the minimized check starts the sequence.
        private static void RunInactivitySequence() => EngineLoop.Pause(InactivityTime + 1f);

        [Fact]
        public void StartSetsThePlayerAndTheRivalAsEnemies()
        {
            DiContainer container = Game.Start();
            var factions = container.Resolve<FactionsSystem>();
            var player = container.ResolveId<Faction>("player");
            var rival = container.ResolveId<Faction>("rival");

            // Enmity is asserted in both orders, so a relation that holds one way only fails the
            // test.
            Assert.True(factions.IsEnemy(player, rival) && factions.IsEnemy(rival, player));
            Assert.True(factions.IsFriend(player, player) && factions.IsFriend(rival, rival));
        }

        [Fact]
        public void StartSetsTheFrameRateAppliesTheLightmapsAndMakesTheBaseStatic()
        {
            DiContainer container = Game.Start();
            var rooms = container.Resolve<RoomController>();

            Assert.Equal(60, Application.targetFrameRate);
            // The lightmapping scene has to be loaded (IsValid) but left with no root objects.
            Scene lightmapping = SceneManager.GetSceneByName("BaseCamp_Lightmapping");
            Assert.True(lightmapping.IsValid());
            Assert.Empty(lightmapping.GetRootGameObjects());
            bool noScenesLoaded = false;
            // A new TaskSetupLightmapping with no scenes to load has to call its callback before
            // Run returns, because the flag is checked on the next line.
            new GameObject("NoLightmapping").AddComponent<TaskSetupLightmapping>().Run(() => noScenesLoaded = true);
            Assert.True(noScenesLoaded);
            Assert.All(Object.FindObjectsOfType<PrefabLightmapData>(), data => Assert.Equal(0, data.renderers[0].lightmapIndex));
            // Every room in the base camp model needs its view's MovableStatic in the Static
            // state.
            Assert.All(container.Resolve<BaseCampController>().View.Model, room => Assert.Equal(MovableStatic.EState.Static, rooms.FindView(room).GetComponent<MovableStatic>().State));
            Game.NoErrors();
        }

        [Fact]
        public void StartRegistersThePvELevelsAndChapters()
        {
            DiContainer container = Game.Start();

            // Checks template data from both warehouses: level_2 belongs to chapter_1, and
            // chapter_2 has order 2.
            Assert.Equal("chapter_1", container.Resolve<IWarehouse<Level>>().Find("level_2").Template.chapter);
            Assert.Equal(2, container.Resolve<IWarehouse<Chapter>>().Find("chapter_2").Template.order);
            Assert.Contains("#Task# TaskProduceResources started", Game.Log);
        }

        [Fact]
        public void StartPlaysTheBaseCampMusicAndProducesTheRoomsResources()
        {
            DiContainer container = Game.Boot();
            var produced = new List<RoomResourcesProducedEvent>();
            // The handler receives the event without its concrete type, so it casts before storing
            // it.
            container.Resolve<IMessageBusGlobalSubscriber>().Subscribe<RoomResourcesProducedEvent>(e => produced.Add((RoomResourcesProducedEvent)e));
            // Twenty frames after Boot give the startup sequence time to play the music and
            // produce resources.
            Game.Frames(20);

            Assert.Equal(1, Game.Count("#Audio# Play Music-BaseCamp (FX, Loop"));
            // Single throws unless the junkyard room raised exactly one production event, so this
            // also checks the event count before the quantity of 30.
            Assert.Equal(30, produced.Single(e => e.Room.Id == "ROOM-junkyard").Quantity);
        }

        [Fact]
        public void ForceUpdateErrorShowsTheMenuAndHoldsTheStart()
        {
            DiContainer container = Game.Boot();
            container.Resolve<IMessageBusGlobalSubscriber>().Notify(new LoginErrorEvent { errorCode = ErrorCodes.ClientVersionRequireUpdate });
            Game.Frames(30);

            Assert.True(Object.FindObjectOfType<ForceUpdateMenu>().uiElement.isVisible);
            Assert.Contains("#Task# TaskShowForceUpdateMenu started", Game.Log);
            // Started but not completed shows the task holds the sequence; there is also no
            // LOGIN_FAIL report and no native alert.
            Assert.DoesNotContain("#Task# TaskShowForceUpdateMenu completed", Game.Log);
            Assert.Equal(0, Game.Count("LOGIN_FAIL"));
            Assert.Null(EtceteraAndroid.shownAlertButton);
        }

        [Fact]
        public void OtherLoginErrorIsReportedAndTheAlertRestartsTheGame()
        {
            DiContainer container = Game.Start();
            // Any error code other than ClientVersionRequireUpdate takes the report-and-alert
            // path.
            container.Resolve<IMessageBusGlobalSubscriber>().Notify(new LoginErrorEvent { errorCode = 4 });

            Assert.Equal(1, Game.Count("Error Warn LOGIN_FAIL: Failed to login with error 4"));
            Assert.False(Object.FindObjectOfType<ForceUpdateMenu>().uiElement.isVisible);
            Assert.Equal(Language.Get("UI_LOGIN_ERROR_BUTTON", "UI"), EtceteraAndroid.shownAlertButton);

            // Tapping the alert restarts the game, and no TaskManager is left in the scene
            // afterwards.
            EtceteraAndroidManager.TapAlertButton();

            Assert.Contains(Game.Log, l => l.StartsWith("#Restart#"));
            Assert.Null(Object.FindObjectOfType<TaskManager>());
        }

        [Fact]
        public void InactivityPopupHoldsItsSequenceUntilAccepted()
        {
            DiContainer container = Game.Start();
            var restart = ProjectContext.Instance.Container.Resolve<RestartManager>();
            var popup = MenuNamed<ConfirmationPopup>(container, "UI_ConfirmationPopup");
            // The click records activity, and the inactivity time is measured from it.
            Input.PressMouseButton(0);
            Game.Frames(1);
            // With threshold T, T - 0.5 seconds pass here, so the popup must still be hidden.
            EngineLoop.Pause(InactivityTime - 0.5f);
            Game.Frames(1, InactivityTime - 0.5f);
            Assert.False(popup.IsVisible);
            // With the check disabled, one more second takes the total to T + 0.5, past the
            // threshold, and the popup still stays hidden.
            restart.isInactivityCheckDisabled = true;
            Game.Frames(1, 1f);
            Assert.False(popup.IsVisible);

            // Once the check is enabled again, the next frame shows the popup because T has
            // already been exceeded.
            restart.isInactivityCheckDisabled = false;
            Game.Frames(1);

            Assert.True(popup.IsVisible);
            Assert.DoesNotContain("#Task# TaskShowInactivityPopup completed", Game.Log);

            // Accepting hides the popup, completes the task and reloads Main.
            popup.AcceptButton.onClick.Invoke();

            Assert.False(popup.IsVisible);
            Assert.Contains("#Task# TaskShowInactivityPopup completed", Game.Log);
            Assert.Contains("#Restart# reloading Main", Game.Log);
        }

        [Fact]
        public void SeasonRewardsPopupHoldsTheStartUntilClaimed()
        {
            DiContainer container = Game.Boot();
            // The Season message is added before the frames run, so the startup sequence finds it
            // in the inbox.
            container.ResolveId<GameDynamicModel>("localplayer").GetInbox().messages["season_1"] = new Message { type = Message.MessageType.Season };
            Game.Frames(30);
            var popup = MenuNamed<ClaimSeasonRewardsPopup>(container, "UI_ClaimSeasonRewardsPopup");

            Assert.True(popup.IsVisible);
            // The offer task has not started while the popup is open, so the popup holds the
            // sequence ahead of the offer.
            Assert.DoesNotContain("#Task# TaskShowOfferMenu started", Game.Log);

            Press(popup, "ClaimButton");

            Assert.Contains("#Task# all tasks completed", Game.Log);
        }

        [Fact]
        public void OfferIsShownOnlyOutsideABattleOnceTheTutorialIsFinished()
        {
            DiContainer container = Game.Start();
            // Registers a native in-app product for starter_pack so the offer has a product to
            // show.
            ProjectContext.Instance.Container.Resolve<INativeInAppSystem>().nativeInApps["starter_pack"] = new NativeInApp("starter_pack", "Starter pack", "", "0,99 €", "€", "EUR", 0.99f);
            var task = Object.FindObjectOfType<TaskShowOfferMenu>();
            var offer = MenuNamed<NewOfferMenu>(container, "UI_NewOfferMenu");
            int completed = 0;

            container.Resolve<TutorialSystem>().IsTutorialFinished = false;
            // With the tutorial unfinished, Run still calls its callback but the offer stays
            // hidden.
            task.Run(() => completed++);
            Assert.False(offer.IsVisible);

            container.Resolve<TutorialSystem>().IsTutorialFinished = true;
            // During a battle the offer also stays hidden, even with the tutorial finished.
            container.Resolve<BattleController>().StartBattle(new BattleModel());
            task.Run(() => completed++);
            Assert.False(offer.IsVisible);

            // A fresh game; the local container still belongs to the previous one, so the menu
            // below is fetched through the global container.
            Game.Start();
            ProjectContext.Instance.Container.Resolve<INativeInAppSystem>().nativeInApps["starter_pack"] = new NativeInApp("starter_pack", "Starter pack", "", "0,99 €", "€", "EUR", 0.99f);
            Object.FindObjectOfType<TaskShowOfferMenu>().Run(() => completed++);
            Assert.True(MenuNamed<NewOfferMenu>(Zaltanix.Zombies.Utils.Injection.InjectionSystem.Zenject, "UI_NewOfferMenu").IsVisible);
            // Three calls mean each Run completes whether or not the offer is shown.
            Assert.Equal(3, completed);

            // On the Android boot path the product comes from Store.catalogue rather than from the
            // native in-app dictionary.
            container = Game.Boot(RuntimePlatform.Android);
            Store.catalogue.Add(new IAPProduct { productId = "starter_pack", price = "0,99 €", currencySymbol = "€", currencyCode = "EUR", priceValue = 0.99f });
            Game.Frames(30);
            Assert.True(MenuNamed<NewOfferMenu>(container, "UI_NewOfferMenu").IsVisible);
        }

        [Fact]
        public void InactivitySequenceStopsTheTutorialsAndDropsTheUserSubscriptions()
        {
            DiContainer container = Game.Boot();
            // Set unfinished before any frames run so TaskInitTutorial starts the tutorial.
            container.Resolve<TutorialSystem>().IsTutorialFinished = false;
            Game.Frames(20);
            var tutorial = Object.FindObjectOfType<TaskInitTutorial>();
            var materials = container.Resolve<UserController>().Model.resources["materials"];
            int changes = 0;
            materials.Subscribe(value => changes++);
            Assert.True(tutorial.IsPlaying);

            // Pauses one second past the threshold, which is enough to start the inactivity
            // sequence.
            RunInactivitySequence();
            materials.Value += 10;

            Assert.False(tutorial.IsPlaying);
            // No change notification after the resource changes shows that the sequence removed
            // this subscription.
            Assert.Equal(0, changes);
        }

        [Fact]
        public void BaseCampMenuActionIsInjectedAndFindsTheBaseCampMenu()
        {
            DiContainer container = Game.Start();
            // Created with new, not by the container, so OnEnter itself must inject the action and
            // find the menu.
            var action = new ShowBaseCampMenuAction();

            action.OnEnter();

            // Same checks reference identity, so it has to be the very menu instance registered
            // under that name.
            Assert.Same(MenuNamed<BaseCampMenu>(container, "UI_BaseCampMenu"), action.Menu);
        }
    }
}
