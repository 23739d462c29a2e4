/*
 * Binds a sale model to a purchasable button that shows the sale's title, description, bonus
 * multiplier, image, prices, resource rewards and a live countdown. Show picks the currency symbol
 * from the platform store's price data (falling back to "$") and then calls Refresh, which fills
 * the labels and subscribes to the per-second server time event. That subscription keeps the
 * countdown current and hides the button once the sale ends; Clean removes it. A click opens a
 * loading popup and starts the purchase; the success path plays reward effects and may open the
 * gacha prize menu, while the failure path shows an error popup.
 */
using System;
using zaltanix.coreserver.controllers;
using zaltanix.inapp;
using zaltanix.ui;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Funnel;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.Model.Sales;
using Zaltanix.Zombies.Model.User;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets.Buttons
{

    public class SaleButton : View<Sale>
    {
        
        [SerializeField]
        private LocalizedLabel _titleLabel;
        
        [SerializeField]
        private LocalizedLabel _descriptionLabel;

        [SerializeField]
        private TextMeshProUGUI _valueMultiplierLabel;

        [SerializeField]
        private Image _featuredImage;

        [SerializeField]
        private ResourceRelatedLabel[] _resourceRewards;

        [SerializeField]
        private TextMeshProUGUI _timeLeftLabel;

        [SerializeField]
        private TextMeshProUGUI _previousPriceLabel;

        [SerializeField]
        private TextMeshProUGUI _currentPrice;

        [Inject]
        private ISalesSystem _salesSystem;

        [Inject]
        private INativeInAppSystem _nativeInAppSystem;
        
        [Inject]
        private IInAppSystem _inAppSystem;

        [Inject]
        private IAssetProvider _assetProvider;

        [Inject]
        private IMessageBus _messageBus;

        [Inject]
        private ServerTimeController _serverTimeController;

        [Inject]
        private GameStaticModel _gameStaticModel;

        [Inject]
        private MenuProvider _menuProvider;

        [Inject]
        private ResourcesController _resourcesController;

        [Inject]
        private UserModel _userModel;

        [Inject]
        private IAnalyticsProvider _analyticsProvider;

        [Inject]
        private IFunnelSystem _funnelSystem;

        private Button _button;

        /// <summary>
        /// Prefixed to both price labels. Show assigns it before calling Refresh, so the price
        /// setters depend on that order.
        /// </summary>
        private string _currencySymbol;

        public string TitleKey
        {
            set
            {
                _titleLabel.key = value;
                _titleLabel.Localize();
            }
        }

        public string DescriptionKey
        {
            set
            {
                _descriptionLabel.key = value;
                _descriptionLabel.Localize();
            }
        }

        public int ValueMultiplier
        {
            // Displays the bonus with an x prefix; for example, 3 is shown as "x3".
            set => _valueMultiplierLabel.text = $"x{value}";
        }

        public Sprite FeaturedImage
        {
            set => _featuredImage.sprite = value;
        }

        public int TimeLeft
        {
            // Receives the difference between the sale's end time and the current server timestamp
            // from RefreshTime, so it can reach zero or go negative once the sale is over.
            set => _timeLeftLabel.text = value.ToReadableTime();
        }
        public float PreviousPrice
        {
            // Formats the price with the "N2" pattern, after the cached currency symbol and a
            // space.
            set => _previousPriceLabel.text = $"{_currencySymbol} {value.ToDotSeparated("N2")}";
        }

        public float CurrentPrice
        {
            set => _currentPrice.text = $"{_currencySymbol} {value.ToDotSeparated("N2")}";
        }

        /// <summary>
        /// Invoked at the end of a successful purchase. Clean clears it so a reused view keeps no
        /// earlier listener.
        /// </summary>
        public Action OnSaleButtonSuccess;

        protected override void Show(Sale model)
        {
            _button = GetComponent<Button>();

            // The store's symbol is used only when native prices have loaded and include this SKU;
            // otherwise the labels fall back to "$".
            if (_nativeInAppSystem.areNativeInAppsLoaded && _nativeInAppSystem.nativeInApps.TryGetValue(model.InApp.sku, out var nativeInApp))
            {
                _currencySymbol = nativeInApp.currencySymbol;
            } 
            else
            {
                _currencySymbol = "$";
            }

            Refresh(model);
        }

        protected void Refresh(Sale sale)
        {
            TitleKey = sale.TitleKey;
            DescriptionKey = sale.DescriptionKey;
            ValueMultiplier = sale.PreviousPriceBonus;
            FeaturedImage = sale.FeaturedSpinImage;
            PreviousPrice = sale.PreviousPrice;

            // Unlike the currency lookup in Show, this does not check areNativeInAppsLoaded. A
            // missing SKU sends a critical analytics error and then throws, so nothing after this
            // block runs.
            if (_nativeInAppSystem.nativeInApps.TryGetValue(sale.InApp.sku, out var nativeInApp))
            {
                CurrentPrice = nativeInApp.priceValue;
            }
            else
            {
                var errorMessage = $"Missing Native InApp with SKU {sale.InApp.sku}. Make sure it is defined in iTunes and Google Play";
                _analyticsProvider.SendEvent(new ErrorEvent("MISSING_INAPP", ErrorEvent.ESeverity.Critical, errorMessage));
                throw new Exception(errorMessage);
            }

            // Fills slots up to the smaller of the reward count and the number of slots. Each
            // label's parent object is toggled, so the whole reward row shows or hides.
            for (int i = 0; i < sale.ResourceRewardCount && i < _resourceRewards.Length; i++)
            {
                var resource = sale.GetResourceName(i);
                var amount = sale.GetResourceAmount(i);

                var resourceReward = _resourceRewards[i];
                resourceReward.transform.parent.gameObject.SetActive(true);
                resourceReward.ResourceId = resource;
                resourceReward.Amount = amount;
            }

            // Hides the slots left over. With 2 rewards and 4 slots, slots 0 and 1 are shown and
            // slots 2 and 3 are hidden; with more rewards than slots this loop does not run.
            for (int i = sale.ResourceRewardCount; i < _resourceRewards.Length; i++)
            {
                var resourceReward = _resourceRewards[i];
                resourceReward.transform.parent.gameObject.SetActive(false);
            }

            // Sends a show event under the category path Sales / funnel id / Show, but only while
            // a funnel is active.
            if (_funnelSystem.HasFunnel)
            {
                var eventData = new DesignEvent(sale.Id, null, new [] {"Sales", _funnelSystem.FunnelId, "Show"});
                _analyticsProvider.SendEvent(eventData);
            }

            RefreshTime(sale);

            // Starts the per-second updates handled by OnSecondElapsed; Clean unsubscribes from
            // them.
            _messageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
        }

        protected void RefreshTime(Sale sale)
        {
            var time = sale.EndTime - _serverTimeController.GetServerTimestamp();
            TimeLeft = time;
        }

        public override void Clean()
        {
            _messageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
            OnSaleButtonSuccess = null;
        }

        protected void OnSecondElapsed(IMessageBusEvent eventData)
        {
            // The label uses the server controller's timestamp, but the expiry check below uses
            // the time carried by the event.
            RefreshTime(Model);

            var secondElapsedEvent = eventData as ServerTimeController.SecondElapsedEvent;

            // Once the event time reaches the sale's end time, the button deactivates itself.
            if(secondElapsedEvent.Time >= Model.EndTime)
            {
                gameObject.SetActive(false);
            }
        }

        public void OnClicked()
        {
            var loadingMenu = _menuProvider.GetMenuNow<LoadingPopup>("UI_LoadingPopup");
            // Disabling the button blocks repeated purchase requests until one of the callbacks
            // below re-enables it.
            _button.interactable = false;
            loadingMenu.SetLocalPosition(Vector3.zero);
            loadingMenu.SetDescription("UI_PURCHASE_LOADING".Localize());
            loadingMenu.Initialize();
            loadingMenu.Show();

            // Both callbacks hide the loading popup before handling the result.
            _salesSystem.Purchase(Model.Id,
                reply =>
                {
                    loadingMenu.Hide();
                    OnPurchaseSuccess(reply);
                },
                () =>
                {
                    loadingMenu.Hide();
                    OnPurchaseError();
                });
        }

        private void OnPurchaseSuccess(CallPurchaseSale reply)
        {
            // Reward effects come from the static in-app definition; ShowResourceReward skips any
            // of its three resource slots that are empty or "-".
            var inApp = _gameStaticModel.GetInApp(Model.InAppId);

            ShowResourceReward(inApp.resource1);
            ShowResourceReward(inApp.resource2);
            ShowResourceReward(inApp.resource3);

            var gachas = reply.prizes;

            // The gacha menu is opened only when the server reply contains prizes. Its prizes are
            // set and processed before Show, and the box matching the sale's featured image is
            // preselected.
            if (gachas.Length > 0)
            {
                var gachaPrizeMenu = _menuProvider.GetMenuNow<GachaPrizeMenu>("UI_GachaPrizeMenu");
                gachaPrizeMenu.Type = "Sale";
                gachaPrizeMenu.Id = Model.Id;
                gachaPrizeMenu.Initialize();
                gachaPrizeMenu.SetGachaPrizes(gachas);
                gachaPrizeMenu.ProcessGachas();
                gachaPrizeMenu.SetEndCallback(OnGachaMenuEnds);
                gachaPrizeMenu.SelectBox(Model.FeaturedSpinImageName);
                gachaPrizeMenu.Show();
            }

            // Hides the sold button but restores interactability, so the button can be clicked
            // again if it is reactivated later.
            gameObject.SetActive(false);
            _button.interactable = true;

            OnSaleButtonSuccess?.Invoke();
        }

        private void OnGachaMenuEnds()
        {
        }

        private void OnPurchaseError()
        {
            // Re-enables the button so the player can retry; the popup that follows has only an
            // accept button and no accept callback.
            _button.interactable = true;

            var confirmationPopup = _menuProvider.GetMenuNow<ConfirmationPopup>("UI_ConfirmationPopup");
            confirmationPopup.Initialize();
            confirmationPopup.SetLocalPosition(Vector3.zero);
            confirmationPopup.SetAcceptCallback(null);
            confirmationPopup.SetDescription("UI_PURCHASE_ERROR".Localize());
            confirmationPopup.SetAcceptText("UI_ACCEPT".Localize());
            confirmationPopup.DisableCancelButton();
            confirmationPopup.Show();
        }

        private void ShowResourceReward(string resourceName)
        {
            // Null, empty and "-" names produce no collect effect; any other name plays one at
            // this button's position.
            if (string.IsNullOrEmpty(resourceName))
            {
                return;
            }

            if (resourceName == "-")
            {
                return;
            }

            _resourcesController.ShowCollectFX(resourceName, transform.position);
        }
    }
}
