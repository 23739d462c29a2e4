/*
 * Tests for game startup, the in-app purchase flow on desktop, Android and iPhone, and showing and
 * hiding a menu. Each test boots the game through the Game helpers, often for a given platform.
 * Where a purchase is involved, it sets the fields of the Store fake (catalogue, paid, failure)
 * before buying. It then advances frames so deferred answers can arrive. Results come back through
 * purchase callbacks, and the log lines the code writes are checked with Game.Log and Game.Count.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Analytics;
using Zaltanix.Zombies.UI.Menus;
using zaltanix.inapp;
using zaltanix.input;
using zaltanix.kernel;
using zaltanix.taskmanager;
using zaltanix.ui;
using Zenject;

namespace Zombies.Tests
{
    public class PlatformTests
    {
        /// <summary>
        /// Resolves the in-app system from the project container on every call and casts it to
        /// NativeInAppSystem to reach members such as receipt and isTestAccount. The cast throws
        /// InvalidCastException if another implementation is bound.
        /// </summary>
        private static NativeInAppSystem InApps() => (NativeInAppSystem)ProjectContext.Instance.Container.Resolve<INativeInAppSystem>();

        /// <summary>
        /// Starts a purchase and gathers every callback result into a list, then runs the given
        /// number of frames (20 by default) so retries and the store's answer can land. An empty
        /// list means no answer came within those frames.
        /// </summary>
        private static List<PURCHASE_RESULT> Buy(string sku, int frames = 20)
        {
            var results = new List<PURCHASE_RESULT>();
            InApps().Purchase(sku, results.Add);
            Game.Frames(frames);
            return results;
        }

        [Fact]
        public void StartRunsTheStartupTasksInOrder()
        {
            Game.Start();

            // IndexOf gives -1 for a missing line, so contextDone >= 0 proves the completion was
            // logged. inAppsStarted > contextDone then proves the in-app task both ran and started
            // after it.
            int contextDone = Game.Log.IndexOf("#Task# TaskSetSceneContext completed");
            int inAppsStarted = Game.Log.IndexOf("#Task# TaskInitNativeInApps started");
            Assert.True(contextDone >= 0 && inAppsStarted > contextDone);
            Assert.Contains("#Task# all tasks completed", Game.Log);
            Assert.Contains("#InApp# Initialize", Game.Log);
            Game.NoErrors();
        }

        [Fact]
        public void SceneContainerIsPublishedAndHoldsTheInputModule()
        {
            DiContainer container = Game.Start();

            // The container returned by Start must be the very instance the injection system
            // publishes as Zenject.
            Assert.Same(zaltanix.injection.InjectionSystem.Zenject, container);
            Assert.NotNull(container.Resolve<FilteredInputModule>());
        }

        [Fact]
        public void TaskMarkedDontRunAgainIsNotRunTwice()
        {
            Game.Start();

            // Runs the task manager a second time. The expected counts of 2 and 1 show that the
            // scene context task runs again while the in-app task is kept from a second run.
            Object.FindObjectOfType<TaskManager>().Run();

            Assert.Equal(2, Game.Count("#Task# TaskSetSceneContext started"));
            Assert.Equal(1, Game.Count("#Task# TaskInitNativeInApps started"));
        }

        [Fact]
        public void DesktopPurchaseSucceedsAsTestAccountAndTogglesTheMinimizedCheck()
        {
            Game.Start();
            var restart = ProjectContext.Instance.Container.Resolve<RestartManager>();

            var results = new List<PURCHASE_RESULT>();
            InApps().Purchase("gems_small", results.Add);
            Assert.True(restart.isMinimizedCheckDisabled);
            Game.Frames(3);

            Assert.Equal(new[] { PURCHASE_RESULT.SUCCESS }, results);
            Assert.True(InApps().isTestAccount);
            Assert.False(restart.isMinimizedCheckDisabled);
            Assert.Equal(1, Game.Count("InApps:Client:Start:gems_small"));
            Assert.Equal(1, Game.Count("InApps:Client:Success:gems_small"));
        }

        [Fact]
        public void GooglePlayLoadsTheStoreCatalogueOnceBillingIsSupported()
        {
            Game.Boot(RuntimePlatform.Android);
            Store.catalogue.Add(new IAPProduct { productId = "gems_small", title = "Gems", price = "0,99 €", currencySymbol = "€", currencyCode = "EUR", priceValue = 0.99f });
            Game.Frames(3);

            INativeInAppSystem inApps = InApps();
            Assert.True(inApps.areNativeInAppsLoaded);
            Assert.Equal(0.99f, inApps.nativeInApps["gems_small"].priceValue);
            Assert.Contains("#Analytics# currency EUR", Game.Log);
            Assert.Equal(1, Game.Count("Error Error SKU_MISSING_INAPP: Client SKU gems_large"));
            Assert.Contains("GoogleIAB consume gems_small", Game.Log);
        }

        [Fact]
        public void EmptyCatalogueIsRequestedAgainAfterAGrowingDelay()
        {
            Game.Boot(RuntimePlatform.IPhonePlayer);
            var requests = new List<float>();
            // Records Time.time for each data request log line, so the spacing between requests
            // can be compared afterwards.
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (message.Contains("InApps:Data:REQUESTED"))
                    requests.Add(Time.time);
            };

            Game.Frames(130);

            Assert.False(InApps().areNativeInAppsLoaded);
            Assert.True(requests.Count >= 3);
            // The delay must grow between requests. For example, requests at 1, 3 and 7 seconds
            // give gaps of 2 and 4, which passes.
            Assert.True(requests[2] - requests[1] > requests[1] - requests[0]);
            Assert.Contains(Game.Log, l => l.Contains("INAPP_DATA_NOT_RECEIVED: Failed to receive InApp native data for Prime31. Try count: 2"));
        }

        [Fact]
        public void GooglePlayPurchaseAnswersSuccessWithTheReceipt()
        {
            Game.Start(RuntimePlatform.Android);
            // With paid set, the Android purchase is expected to end in SUCCESS with a receipt
            // naming the product.
            Store.paid = true;

            Assert.Equal(new[] { PURCHASE_RESULT.SUCCESS }, Buy("gems_small"));
            Assert.Contains("\"productId\":\"gems_small\"", InApps().receipt);
            Assert.False(InApps().isTestAccount);
            Assert.Contains("GoogleIAB consume gems_small", Game.Log);
        }

        [Fact]
        public void PurchaseAnsweredErrorIsRetriedThenReportedFailed()
        {
            Game.Start(RuntimePlatform.Android);
            Store.failure = "Unable to buy item (response: -1002:Bad response received)";

            // One ERROR answer must follow three tries and a single Failed log line, so an error
            // answer is retried before it is reported.
            Assert.Equal(new[] { PURCHASE_RESULT.ERROR }, Buy("gems_small"));
            Assert.Equal(3, Game.Count("InApps:Client:Try:gems_small"));
            Assert.Equal(1, Game.Count("InApps:Client:Failed:gems_small"));
        }

        [Fact]
        public void CancelledPurchaseIsReportedCancelledWithoutRetry()
        {
            Game.Start(RuntimePlatform.Android);

            // With neither paid nor failure set, the Android answer is expected to be CANCEL after
            // a single try, with no retry.
            Assert.Equal(new[] { PURCHASE_RESULT.CANCEL }, Buy("gems_small"));
            Assert.Equal(1, Game.Count("InApps:Client:Try:gems_small"));
            Assert.Equal(1, Game.Count("InApps:Client:Canceled:gems_small"));
        }

        [Fact]
        public void SecondPurchaseWhileOneIsInProcessIsIgnored()
        {
            Game.Start(RuntimePlatform.Android);
            Store.paid = true;
            var second = new List<PURCHASE_RESULT>();

            // The first purchase's result is ignored. The second one, started while the first is
            // still open, must get no callback and log no Start line.
            InApps().Purchase("gems_small", r => { });
            InApps().Purchase("gems_large", second.Add);
            Game.Frames(5);

            Assert.Empty(second);
            Assert.Equal(0, Game.Count("InApps:Client:Start:gems_large"));
        }

        [Fact]
        public void AppStorePurchaseEndsWithTheStoreAnswer()
        {
            Game.Start(RuntimePlatform.IPhonePlayer);

            // On iPhone with no store settings, the purchase must fail natively three times before
            // ERROR is reported.
            Assert.Equal(new[] { PURCHASE_RESULT.ERROR }, Buy("gems_small"));
            Assert.Equal(3, Game.Count("InApps:Native:Failed:gems_small"));
            Assert.Contains(Game.Log, l => l.Contains("FAILED_INAPP_gems_small"));

            Store.failure = "PaymentCancelled";
            Assert.Equal(new[] { PURCHASE_RESULT.CANCEL }, Buy("gems_large"));
            Assert.Equal(1, Game.Count("InApps:Native:Canceled:gems_large"));

            // failure is still set from the step before, so the expected SUCCESS requires paid to
            // win over failure.
            Store.paid = true;
            Assert.Equal(new[] { PURCHASE_RESULT.SUCCESS }, Buy("starter_pack"));
            Assert.Equal(1, Game.Count("InApps:Native:Success:starter_pack"));
        }

        [Fact]
        public void MenuIsShownAndHiddenThroughItsElementOnce()
        {
            DiContainer container = Game.Start();
            var provider = container.Resolve<MenuProvider>();
            ConfirmationPopup popup = null;
            // The callback must run before GetMenu returns, because popup is used on the next
            // line.
            provider.GetMenu<ConfirmationPopup>("UI_ConfirmationPopup", menu => popup = menu);
            var element = popup.GetComponent<DoozyUI.UIElement>();
            int shown = 0;
            element.OnInAnimationsStart.AddListener(() => shown++);

            popup.Initialize();
            popup.Show();
            // Calling Show again on a visible menu must not replay its in-animations, so shown
            // stays at 1.
            popup.Show();
            Assert.True(popup.IsVisible && popup.IsSubscribed && element.isVisible);
            Assert.Equal(1, shown);

            popup.Hide();
            Assert.False(popup.IsVisible || popup.IsSubscribed || element.isVisible);
            Assert.Equal(1, Game.Count("#Audio# Play UI-MenuClose"));

            // unknown starts out non-null, so the Null assertion proves the callback did run and
            // was handed null for an unknown menu name.
            ConfirmationPopup unknown = popup;
            provider.GetMenu<ConfirmationPopup>("UI_Unknown", menu => unknown = menu);
            Assert.Null(unknown);
        }
    }
}
