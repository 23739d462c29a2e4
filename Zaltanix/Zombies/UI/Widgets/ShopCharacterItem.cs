/*
 * Shows one shop entry that sells fragments of a character, where the price grows each time the
 * sale is bought and rapid taps are batched into a single server purchase. InitializeWidget reads
 * the sale set through SetModel and works out the remaining count, the price and the character
 * visuals from it. Each accepted tap deducts the price from the local user resources, raises the
 * sale's purchase count locally, redraws the entry and restarts a short timer that Update watches.
 * When the timer runs out with no new tap, one purchase call carries the tap count. On success it
 * shows the prize menu and sends analytics; on failure it shows an error popup.
 */
using System;
using System.Collections.Generic;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.controllers;
using zaltanix.resources;
using zaltanix.ui;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Server.Calls.IncrementalSales;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Items;
using Zaltanix.Zombies.Model.User;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Time = UnityEngine.Time;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ShopCharacterItem : Widget
    {
        /// <summary>
        /// Price of the next purchase, cached by InitializeWidget from CalculateCost and shown on
        /// the price button.
        /// </summary>
        private int _price;

        [SerializeField] private TextMeshProUGUI _nameLabel;
        [SerializeField] private TextMeshProUGUI _quantityLabel;
        [SerializeField] private PriceButton _priceButton;
        [SerializeField] private Image _characterImage;
        [SerializeField] private Image _splashImage;
        [SerializeField] private LevelProgressWidget _levelProgressWidget;
        [SerializeField] private Color _materialsColor;
        [SerializeField] private Color _suppliesColor;
        [SerializeField] private Color _charactersCurrencyColor;
        [SerializeField] private Color _gemsColor;
        [SerializeField] private Color _gemsIconColor;
        [SerializeField] private Color _backgroundDisabled;
        [SerializeField] private Color _backgroundEnabled;
        [SerializeField] private Color _characterDisabled;
        [SerializeField] private Color _characterNormal;
        [SerializeField] private Color _characterRare;
        [SerializeField] private Color _characterLegendary;
        [SerializeField] private Color _characterEpic;
        [SerializeField] private Material _uiMaterial;
        [SerializeField] private Material _greyscaleMaterial;
        [SerializeField] private GameObject _characterInfoEnabled;
        [SerializeField] private GameObject _characterInfoDisabled;

        [Inject(Id = "localplayer")] private GameDynamicModel _dynamicData;
        [Inject] private MenuProvider _menuProvider;
        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private ResourcesController _resourcesController;
        [Inject] private IconManager _iconManager;
        [Inject] private IWarehouse<zaltanix.core.model.character.Character> _characterWarehouse;
        [Inject] private ServerTimeController _serverTime;
        [Inject] private CallPurchaseIncrementalSale.Factory _factory;
        [Inject] private IAnalyticsProvider _analyticsProvider;

        [Inject(Id = "localplayer")]
        private UserModel _userModel;

        private ResourceStaticModel _costResource;
        private CharacterStaticModel _staticCharacterModel;
        private CharacterDynamicModel _dynamicCharacterModel;

        public IIncrementalSale IncrementalSale { get; private set; }

        /// <summary>
        /// Seconds of quiet after the last tap before Update sends the batched purchase; each new
        /// tap restarts the wait.
        /// </summary>
        [SerializeField] private float TimeBeforeSendingBatchedCall = 0.4f;

        /// <summary>
        /// Tap batching state shared by OnPriceButtonClick, StartTapCooldown and Update: _isTapping
        /// marks an open batch, _numberOfTaps counts its taps and _startTappingTime holds the
        /// seconds elapsed since the last tap.
        /// </summary>
        private bool _isTapping;
        private int _numberOfTaps;
        private int _purchasesCount;
        private float _startTappingTime;
        /// <summary>
        /// Fragments still purchasable (Limit minus TimesPurchased); zero or less puts the widget
        /// in its sold-out state and makes taps do nothing.
        /// </summary>
        private int _fragmentsRemain;
        /// <summary>
        /// Sum of prices deducted locally for taps not yet sent to the server; Update hands it to
        /// the success path and clears it, and the error path clears it too.
        /// </summary>
        private int _charactersCurrencyWasted;

        private Action _purchaseSuccessCallback;
        private Action _purchaseErrorCallback;

        /// <summary>
        /// Must be called before InitializeWidget, which dereferences IncrementalSale throughout.
        /// </summary>
        public void SetModel(IIncrementalSale incrementalSale)
        {
            IncrementalSale = incrementalSale;
        }

        public void SetPurchaseSuccessCallback(Action purchaseSuccessCallback)
        {
            _purchaseSuccessCallback = purchaseSuccessCallback;
        }
        
        public void SetPurchaseErrorCallback(Action purchaseErrorCallback)
        {
            _purchaseErrorCallback = purchaseErrorCallback;
        }

        /// <summary>
        /// Rebuilds the whole entry from the current sale data, so it is rerun after every local
        /// tap and after a confirmed purchase. The prize item names the character template whose
        /// fragments are sold. The level bar uses the owned character when one exists and the
        /// static template otherwise. A sold-out sale greys the portrait, hides the price button
        /// and returns before the rarity colours are applied.
        /// </summary>
        protected override void InitializeWidget()
        {
            var itemStaticModel = (ItemStaticModel) _gameStaticModel.GetItem(IncrementalSale.Prize);
            var characterTemplateId = itemStaticModel.fragment_character;

            _fragmentsRemain = CalculateFragmentsRemain();
            _price = CalculateCost();

            _quantityLabel.text = _fragmentsRemain.ToDotSeparated();

            _costResource = _gameStaticModel.GetResource(IncrementalSale.Resource);

            _staticCharacterModel = _gameStaticModel.GetCharacter(characterTemplateId) as CharacterStaticModel;
            _dynamicCharacterModel = FindCharacterDynamic(characterTemplateId) as CharacterDynamicModel;

            if (_dynamicCharacterModel != null)
            {
                var character = _characterWarehouse.Find(_dynamicCharacterModel.id) as Character;
                _levelProgressWidget.EnableLevelProgressWidget(character);
            }
            else
            {
                _levelProgressWidget.EnableLevelProgressWidget(_staticCharacterModel);
            }

            var rarity = (Character.ERarity) _staticCharacterModel.rarity;

            _nameLabel.text =
                LocalizationSystem.Localize(_staticCharacterModel.name,
                    LocalizationSystem.ECategory.Characters);
            _characterImage.sprite = _iconManager.Get(characterTemplateId);

            if (_fragmentsRemain <= 0)
            {
                _characterImage.material = _greyscaleMaterial;
                _priceButton.gameObject.SetActive(false);
                _nameLabel.color = _characterDisabled;
                _splashImage.color = _characterDisabled;
                _characterInfoDisabled.SetActive(true);
                _characterInfoEnabled.SetActive(false);
                return;
            }
            
            _characterImage.material = _uiMaterial;

            SetPriceButton();

            _characterInfoDisabled.SetActive(false);
            _characterInfoEnabled.SetActive(true);
            
            // A rarity not listed below leaves the splash and the name white.
            var splashColor = Color.white;

            switch (rarity)
            {
                case Character.ERarity.Common:
                    splashColor = _characterNormal;
                    break;
                case Character.ERarity.Epic:
                    splashColor = _characterEpic;
                    break;
                case Character.ERarity.Rare:
                    splashColor = _characterRare;
                    break;
                case Character.ERarity.Legendary:
                    splashColor = _characterLegendary;
                    break;
            }

            _splashImage.color = splashColor;
            _nameLabel.color = splashColor;
        }

        /// <summary>
        /// Price scales linearly with how many times the sale was already bought: with BasePrice
        /// 10, TimesPurchased 2 and Multiplier 3, the next purchase costs 10 * 3 * 3 = 90.
        /// </summary>
        private int CalculateCost()
        {
            return IncrementalSale.BasePrice * (IncrementalSale.TimesPurchased + 1) * IncrementalSale.Multiplier;
        }
        
        /// <summary>
        /// With Limit 5 and TimesPurchased 2 this gives 3; callers treat any result of zero or less
        /// as sold out.
        /// </summary>
        private int CalculateFragmentsRemain()
        {
            return IncrementalSale.Limit - IncrementalSale.TimesPurchased;
        }

        /// <summary>
        /// Returns the first owned character whose templateId matches, or null when the player owns
        /// none, which makes InitializeWidget fall back to the static model.
        /// </summary>
        private zaltanix.core.model.character.CharacterDynamicModel FindCharacterDynamic(string characterType)
        {
            var characterIds = _dynamicData.Characters;
            zaltanix.core.model.character.CharacterDynamicModel foundCharacter = null;

            foreach (var characterId in characterIds)
            {
                var item = _dynamicData.GetCharacter(characterId);

                if (item.templateId != characterType)
                {
                    continue;
                }

                foundCharacter = item;

                break;
            }

            return foundCharacter;
        }

        /// <summary>
        /// Drops the sale and the success callback, so a reused widget needs SetModel again before
        /// it is initialized.
        /// </summary>
        protected override void CleanWidget()
        {
            IncrementalSale = null;
            _purchaseSuccessCallback = null;
        }

        /// <summary>
        /// Shows the price and the cost resource's icon, and tints the button states with the
        /// colour tied to that resource; a resource other than the four listed keeps the button's
        /// existing colours.
        /// </summary>
        private void SetPriceButton()
        {
            _priceButton.gameObject.SetActive(true);
            _priceButton.priceLabel.text = _price.ToDotSeparated();
            _priceButton.icon.sprite = _iconManager.Get(IncrementalSale.Resource);

            switch (IncrementalSale.Resource)
            {
                case "gems":
                    var gemsColorBlock = new ColorBlock {
                        normalColor = _gemsColor,
                        disabledColor = Color.white,
                        highlightedColor = _gemsColor,
                        pressedColor = _gemsColor,
                        colorMultiplier = 1,
                    };
                    _priceButton.button.colors = gemsColorBlock;
                    break;
                case "materials":
                    var materialsColorBlock = new ColorBlock {
                        normalColor = _materialsColor,
                        disabledColor = Color.white,
                        highlightedColor = _materialsColor,
                        pressedColor = _materialsColor,
                        colorMultiplier = 1,
                    };
                    _priceButton.button.colors = materialsColorBlock;
                    break;
                case "supplies":
                    var suppliesColorBlock = new ColorBlock {
                        normalColor = _suppliesColor,
                        disabledColor = Color.white,
                        highlightedColor = _suppliesColor,
                        pressedColor = _suppliesColor,
                        colorMultiplier = 1,
                    };
                    _priceButton.button.colors = suppliesColorBlock;
                    break;
                case "characters_currency":
                    var charactersColorBlock = new ColorBlock {
                            normalColor = _charactersCurrencyColor,
                            disabledColor = Color.white,
                            highlightedColor = _charactersCurrencyColor,
                            pressedColor = _charactersCurrencyColor,
                            colorMultiplier = 1,
                        };
                        _priceButton.button.colors = charactersColorBlock;
                    break;
            }
        }

        /// <summary>
        /// Sends one purchase call per burst of taps. With the default 0.4 s, three taps 0.2 s
        /// apart keep resetting the timer, so 0.4 s after the third tap a single call goes out with
        /// itemsBought = 3.
        /// </summary>
        private void Update()
        {
            if (!_isTapping) return;
            _startTappingTime += Time.deltaTime;

            if (!(_startTappingTime >= TimeBeforeSendingBatchedCall)) return;
            _purchasesCount = _numberOfTaps;
            // The spent total is copied into a local and the field is cleared before the call, so
            // the success callback reports this batch's amount while new taps can build a fresh
            // total.
            var charactersCurrencySpent = _charactersCurrencyWasted;
            _charactersCurrencyWasted = 0;
            
            var call = _factory.Create();
            call.incrementalSaleId = IncrementalSale.Id;
            call.itemsBought = _numberOfTaps;
            call.Call(callBase => OnPurchaseSuccess(callBase, charactersCurrencySpent), OnPurchaseError);

            // Clearing the batch here means taps made while the call is in flight open a new batch
            // instead of being folded into this one.
            _isTapping = false;
            _numberOfTaps = 0;
        }

        /// <summary>
        /// Each tap opens or extends the batch and restarts the quiet period.
        /// </summary>
        private void StartTapCooldown()
        {
            _isTapping = true;
            _startTappingTime = 0;
            _numberOfTaps++;
        }

        /// <summary>
        /// Taps are ignored once the sale is sold out; an expired sale (EndTime not after the
        /// server time) goes straight to the error popup.
        /// </summary>
        public void OnPriceButtonClick()
        {
            if (_fragmentsRemain <= 0) return;
            
            int serverTime = _serverTime.GetServerTimestamp();

            if (IncrementalSale.EndTime > serverTime)
            {
                // The cost is deducted from the local resource inside the callback given to
                // CheckResource, before the server confirms, and is added to the batch total.
                _resourcesController.CheckResource(IncrementalSale.Resource, CalculateCost(), () =>
                {
                    Debug.Log(
                        $"Removing {CalculateCost()} from resources = {_userModel.resources[IncrementalSale.Resource].Value} we should have now = {_userModel.resources[IncrementalSale.Resource].Value - CalculateCost()}");
                    var charactersCurrencyAmount = CalculateCost();
                    _userModel.resources[IncrementalSale.Resource].Value -= charactersCurrencyAmount;

                    _charactersCurrencyWasted += charactersCurrencyAmount;

                    // Raising the purchase count locally makes the next tap in the same batch cost
                    // more, e.g. 90 then 120 with BasePrice 10 and Multiplier 3.
                    FakeVisualPurchaseUpdate();
                    StartTapCooldown();
                }, null);
            }
            else
            {
                OnPurchaseError(null);
            }
        }

        /// <summary>
        /// Applies a tap to the display without waiting for the server: increments times_purchased
        /// on the sale's data, re-associates that data with the sale, redraws through
        /// InitializeWidget and adds one purchase's fragment amount to the level bar.
        /// </summary>
        private void FakeVisualPurchaseUpdate()
        {
            var newData = IncrementalSale.Data;
            newData.times_purchased++;
            IncrementalSale.AssociateWith(newData);
            InitializeWidget();
            
            _levelProgressWidget.AddFragments(IncrementalSale.Amount);
        }

        /// <summary>
        /// Redraws from the sale, then hands the created prizes to the gacha prize menu and reports
        /// the batch to analytics before invoking the success callback.
        /// </summary>
        private void OnPurchaseSuccess(CallBase callBase, int charactersCurrencySpent)
        {
            InitializeWidget();

            var gachaPrizeMenu = _menuProvider.GetMenuNow<GachaPrizeMenu>("UI_GachaPrizeMenu");

            var gachaPrizesModels = new List<GachaPrizesModel>();

            var itemsCreated = ((CallPurchaseIncrementalSale) callBase).items_created;

            // Each created item becomes its own prize entry, with an empty character list for now.
            if (itemsCreated != null)
            {
                foreach (var itemCreated in itemsCreated)
                {
                    var gachaPrizesModel = new GachaPrizesModel
                    {
                        items_created = new[] {itemCreated.Value},
                        characters_created = new string[0]
                    };

                    gachaPrizesModels.Add(gachaPrizesModel);
                }
            }
            
            // The n-th created character is attached to the n-th item entry, replacing that
            // entry's empty character list.
            var charactersCreated = ((CallPurchaseIncrementalSale) callBase).characters_created;
            var counter = 0;

            if (charactersCreated != null)
            {
                foreach (var characterCreated in charactersCreated)
                {
                    var gachaPrizesModel = gachaPrizesModels[counter];
                    gachaPrizesModel.characters_created = new[] {characterCreated.Value};
                    counter++;
                }
            }

            gachaPrizeMenu.Type = "Shop";
            gachaPrizeMenu.Id = IncrementalSale.Prize;
            gachaPrizeMenu.Initialize();
            gachaPrizeMenu.SetGachaPrizes(gachaPrizesModels.ToArray());
            gachaPrizeMenu.ProcessGachas();

            // _purchasesCount is taken from the confirmed call so the analytics loop sends one
            // event per bought item, and is then reset.
            _purchasesCount = ((CallPurchaseIncrementalSale) callBase).itemsBought;
            SendPurchasedSuccessAnalytic(IncrementalSale.Resource, charactersCurrencySpent);

            _purchasesCount = 0;

            _purchaseSuccessCallback?.Invoke();
        }

        /// <summary>
        /// Used both for server failures and, with a null call, for an expired sale; shows a
        /// one-button localized error popup and drops the unsent spent total.
        /// </summary>
        private void OnPurchaseError(CallBase callBase)
        {
            _purchaseErrorCallback?.Invoke();
            
            var confirmationPopup = _menuProvider.GetMenuNow<ConfirmationPopup>("UI_ConfirmationPopup");

            confirmationPopup.Initialize();

            confirmationPopup.SetLocalPosition(Vector3.zero);
            confirmationPopup.SetAcceptCallback(null);
            confirmationPopup.SetDescription(LocalizationSystem.Localize("UI_PURCHASE_ERROR",
                LocalizationSystem.ECategory.UI));
            confirmationPopup.SetAcceptText(LocalizationSystem.Localize("UI_ACCEPT",
                LocalizationSystem.ECategory.UI));

            confirmationPopup.DisableCancelButton();
            confirmationPopup.Show(false);

            _charactersCurrencyWasted = 0;
        }
        
        /// <summary>
        /// Sends one sink event for the total spent in the batch, then one design event tagged Shop
        /// and Incremental for each purchase counted in _purchasesCount.
        /// </summary>
        private void SendPurchasedSuccessAnalytic(string resourceUsed, int amountSpent)
        {
            var eventObject = new ResourceEvent(ResourceEvent.EType.SINK, "Shop", IncrementalSale.Prize, amountSpent, resourceUsed);
            _analyticsProvider.SendEvent(eventObject);
            
            for (var i = 0; i < _purchasesCount; i++)
            {
                var dictionary = new Dictionary<string, string>();
                var tags = new string[] {"Shop", "Incremental"};

                var design = new DesignEvent(IncrementalSale.Prize, dictionary, tags);
                _analyticsProvider.SendEvent(design);
            }
        }
    }
}
