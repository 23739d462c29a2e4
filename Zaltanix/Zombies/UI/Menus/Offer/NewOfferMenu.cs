/*
 * Shows a time-limited in-app offer. It picks the first unexpired sale listed in the local
 * player's dynamic model, fills labels, reward widgets and the price, and applies a colour theme
 * from the gacha prize model that matches the sale id. It then spawns a level-0 preview of the
 * featured character and plays a chained DOTween reveal. While shown it subscribes to
 * server-second events to update the countdown and a simulated remaining-stock count, and
 * CleanMenu unsubscribes. Buying goes through the sales system behind a loading popup: success
 * plays collect effects, opens the gacha prize menu when the reply has prizes, then closes back to
 * the main menu, and failure shows a one-button confirmation popup.
 */
namespace Zaltanix.Zombies.UI.Menus.Offer
{
    using zaltanix.buildings;
    using zaltanix.core.game.analytics;
    using zaltanix.core.game.funnel;
    using zaltanix.core.game.warehouses;
    using zaltanix.corebase;
    using zaltanix.coreserver.calls.inapp.sales;
    using zaltanix.coreserver.controllers;
    using zaltanix.events;
    using zaltanix.inapp;
    using zaltanix.ui;
    using Zaltanix.Core.Analytics;
    using Zaltanix.Core.Game.Base.Model.Sales;
    using Zaltanix.Core.Game.Base.Warehouses;
    using Zaltanix.Core.Game.Funnel;
    using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
    using Zaltanix.Core.Game.Utils.ExtensionMethods;
    using Zaltanix.Messaging;
    using Zaltanix.Zombies.Controllers.Characters;
    using Zaltanix.Zombies.Controllers.Resources;
    using Zaltanix.Zombies.Model.Characters;
    using Zaltanix.Zombies.Model.Combat;
    using Zaltanix.Zombies.Model.Sales;
    using Zaltanix.Zombies.UI.Widgets;
    using Zaltanix.Zombies.Utils;
    using Zaltanix.Zombies.Utils.Data;
    using Zaltanix.Zombies.Utils.Localization;
    using Zaltanix.Zombies.Views.Characters;
    using DG.Tweening;
    using Game;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;

    public class NewOfferMenu : Menu
    {
        [Inject]
        private CharactersController _characterController;

        [Inject]
        private GameStaticModel _gameTemplates;

        [Inject(Id = "player")]
        private Faction playerFaction;

        [Inject]
        private IMessageBus _messageBus;

        [Inject]
        private ServerTimeController _serverTimeController;

        [Inject]
        private IWarehouse<ISale> _sales;

        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;

        [Inject]
        private ISalesSystem _salesSystem;

        [Inject]
        private MenuProvider _menuProvider;

        [Inject]
        private ResourcesController _resourcesController;

        [Inject]
        private INativeInAppSystem _nativeInAppSystem;

        [Inject]
        private IAnalyticsProvider _analyticsProvider;

        [Inject]
        private IconManager _iconManager;

        [Inject]
        private BuildingsController _buildingsController;

        [Inject]
        private zaltanix.corebase.user.UserModel _userModel;

        [Inject]
        private IFunnelSystem _funnelSystem;

        [Inject]
        GachaPrizeFXController _gachaFXController;

        /// <summary>
        /// Must be assigned from code before the offer is closed, because OnCloseCallback calls
        /// OnBackToManagement on it.
        /// </summary>
        [HideInInspector]
        public MainMenu mainMenu;

        /// <summary>
        /// Preview created in ShowMenu and handed back to the characters controller in CleanMenu.
        /// </summary>
        private CharacterView _characterView;

        [SerializeField]
        private RectTransform _payButton;

        [SerializeField]
        private RectTransform _gems;

        [SerializeField]
        private RectTransform _gemsInfo;

        [SerializeField]
        private RectTransform _characterInfo;

        [SerializeField]
        private RectTransform _title;

        [SerializeField]
        private Image _background;

        [SerializeField]
        private Image _textureBackground;

        [SerializeField]
        private RectTransform _value;

        [SerializeField]
        private RectTransform _timer;

        [SerializeField]
        private RectTransform _box;

        [SerializeField]
        private RectTransform _boxInfo;

        [SerializeField]
        private RectTransform _constructor;

        [SerializeField]
        private RectTransform _constructorInfo;

        [SerializeField]
        private RectTransform _closeButton;

        [SerializeField]
        private RectTransform _fillMaterials;

        [SerializeField]
        private RectTransform _fillMaterialInfo;

        [SerializeField]
        private TextMeshProUGUI _timeLabel;

        [SerializeField]
        private TextMeshProUGUI _characterNameLabel;

        [SerializeField]
        private TextMeshProUGUI _characterRarityLabel;

        [SerializeField]
        private TextMeshProUGUI _buyButtonLabel;

        [SerializeField]
        private TextMeshProUGUI _valueLabel;

        [SerializeField]
        private TextMeshProUGUI _titleLabel;

        /// <summary>
        /// Each widget is matched by its Resource string. All of them are deactivated at every show
        /// and then reactivated selectively by SetResources.
        /// </summary>
        [SerializeField]
        private OfferRewardWidget[] _offerRewardWidgets;

        [SerializeField]
        private Image _titleBackgroundCharacter;

        /// <summary>
        /// Switched on at the end of ShowMenu's setup and off again in HideMenu.
        /// </summary>
        [SerializeField]
        private GameObject[] _particles;

        [SerializeField]
        private ParticleSystem _chestParticlesBackgrountStart;

        [SerializeField]
        private ParticleSystem _chestParticlesBackgrountSoftColour;

        [SerializeField]
        private ParticleSystem _chestParticlesPoints;

        /// <summary>
        /// Set by both InitializeMenu and ShowMenu. The per-second handler does nothing while it is
        /// null.
        /// </summary>
        private Sale _sale;
        private GachaPrizeModel _gachaModel;

        private string _currencySymbol;

        [SerializeField]
        private TextMeshProUGUI _availableStockLabel;

        /// <summary>
        /// Per-user offset added to each stock-increase threshold. It is computed only while the
        /// value is zero, from a generator seeded by the user id, so the same user gets the same
        /// offset on every refresh.
        /// </summary>
        private float _userVariance;

        /// <summary>
        /// Durations in seconds for the scale-in tweens and the slide-in moves of AnimateMenu.
        /// </summary>
        [SerializeField]
        private float _scaleTime = 0.26f;

        [SerializeField]
        private float _moveTime = 0.425f;

        protected override void CleanMenu()
        {
            // Undoes what ShowMenu set up: the character preview and the per-second subscription.
            if (_characterView != null)
            {
                _characterController.FreeView(_characterView.Model);
            }
            _characterView = null;
            _messageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
        }

        protected override void HideMenu()
        {
            foreach (GameObject particle in _particles)
            {
                particle.SetActive(false);
            }
        }

        /// <summary> Initialization of this menu. </summary>
        protected override void InitializeMenu()
        {
            // Loads the sale and its colour model ahead of showing. It returns early on a null
            // sale so that GetGachaPrizeModel never reads a null _sale.
            _sale = (Sale)FindValidSale();

            if (_sale == null)
            {
                return;
            }

            _gachaModel = GetGachaPrizeModel();

            if (_gachaModel == null)
            {
                return;
            }
        }

        private void SetResources()
        {
            // For each resource reward, every widget with the same Resource name is activated and
            // labelled with "+" and the amount in N0 format.
            for (int i = 0, count = _sale.ResourceRewardCount; i < count; i++)
            {
                string resource = _sale.GetResourceName(i);
                int amount = _sale.GetResourceAmount(i);
                foreach (OfferRewardWidget rewardWidget in _offerRewardWidgets)
                {
                    if (rewardWidget.Resource != resource)
                    {
                        continue;
                    }
                    if (rewardWidget.Resource == "builder")
                    {
                        // The builder reward is skipped once the current builder capacity reaches
                        // the length of the builder_guild level table. For example, a capacity of
                        // 5 against a 5-entry table leaves the widget hidden.
                        var capacity = _buildingsController.CalculateMaxCapacity("builder");
                        var maxSize = _buildingsController.GetTemplate("builder_guild").max_per_main_building_level.Length;
                        if (capacity >= maxSize)
                        {
                            continue;
                        }
                    }
                    rewardWidget.IsActivated = true;
                    rewardWidget.SetValueLabel("+" + amount.ToDotSeparated("N0"));

                    if (rewardWidget.Resource == "gems")
                    {
                        // The gem icon is chosen by the amount, so different pack sizes can show
                        // different art.
                        rewardWidget.SetIcon(_iconManager.GetGemPack(amount));
                    }
                }
            }
            // The gacha widget appears only when the sale names a featured spin; it then takes
            // that spin's image and localized name.
            if (!string.IsNullOrEmpty(_sale.FeaturedSpinNameKey))
            {
                foreach (OfferRewardWidget rewardWidget in _offerRewardWidgets)
                {
                    if (rewardWidget.Resource != "gacha")
                    {
                        continue;
                    }
                    rewardWidget.IsActivated = true;
                    rewardWidget.SetIcon(_sale.FeaturedSpinImage);
                    rewardWidget.SetResourceLabel(LocalizationSystem.Localize(_sale.FeaturedSpinNameKey, LocalizationSystem.ECategory.GachaSpins));
                }
            }

            // The fill-material widget is shown only when the sale fills the "materials"
            // warehouse.
            if (_sale.IsWarehouseFilled("materials"))
            {
                foreach (OfferRewardWidget rewardWidget in _offerRewardWidgets)
                {
                    if (rewardWidget.Resource != "fillMaterial")
                    {
                        continue;
                    }
                    rewardWidget.IsActivated = true;
                }
            }
        }

        private void SetCharacterInfo()
        {

            _characterNameLabel.text = LocalizationSystem.Localize(_sale.FeaturedCharacter.name, LocalizationSystem.ECategory.Characters);
            // The rarity stored as a number is cast to the enum. Its name builds the localization
            // key, so a rarity named Epic would read "CH_RARITY_Epic", and its colour tints both
            // the rarity label and the title background.
            Character.ERarity rarity = (Character.ERarity)_sale.FeaturedCharacter.rarity;
            _characterRarityLabel.text = LocalizationSystem.Localize("CH_RARITY_" + rarity, LocalizationSystem.ECategory.Characters);
            Color rarityColor = Character.GetRarityColor(rarity);
            _characterRarityLabel.color = rarityColor;
            _titleBackgroundCharacter.color = rarityColor;
        }

        private void SetBuyButtonInfo()
        {
            // The store's localized price is used only when native in-apps have loaded and contain
            // this sale's sku. Otherwise the button falls back to "$ " followed by the template's
            // pseudoprice.
            if (_nativeInAppSystem.areNativeInAppsLoaded && _nativeInAppSystem.nativeInApps.ContainsKey(_sale.InApp.sku))
            {
                NativeInApp nativeInApp = _nativeInAppSystem.nativeInApps[_sale.InApp.sku];
               
                // Without a currency symbol the store's raw price string is shown as is; with one,
                // the numeric price is shown in N2 after the symbol and a space.
                if (string.IsNullOrEmpty(nativeInApp.currencySymbol))
                {
                    _buyButtonLabel.text = nativeInApp.price;
                }
                else
                {
                    _buyButtonLabel.text = nativeInApp.currencySymbol + " " + nativeInApp.priceValue.ToDotSeparated("N2");
                }
            }
            else
            {
                _buyButtonLabel.text = "$ " + _sale.InApp.pseudoprice.ToDotSeparated("N0");
            }
        }

        protected override void ShowMenu()
        {
            // The sale is looked up again on every show because the one found at initialization
            // may have expired since.
            _sale = (Sale)FindValidSale();

            if (_sale == null)
            {
                return;
            }

            _gachaModel = GetGachaPrizeModel();

            SendShowAnalytic(_sale);

            // Widgets are reset before the featured-character check. A sale without a featured
            // character therefore shows no rewards and returns before subscribing, so its
            // countdown is never updated.
            for (int i = 0; i < _offerRewardWidgets.Length; i++)
            {
                _offerRewardWidgets[i].IsActivated = false;
            }

            if (_sale.FeaturedCharacter == null)
            {
                return;
            }

            SetCharacterInfo();

            _titleLabel.text = LocalizationSystem.Localize(_sale.TitleKey, LocalizationSystem.ECategory.Store);
            _valueLabel.text = "x" + _sale.PreviousPriceBonus;

            SetResources();
            SetBuyButtonInfo();

            //Color change Offer
            if (_gachaModel != null)
            {
                _title.gameObject.GetComponent<Image>().color = _gachaModel.title;
                _textureBackground.color = _gachaModel.backgroundTexture;
                _background.color = _gachaModel.background;
                ParticleSystem.MainModule main = _chestParticlesBackgrountStart.main;
                main.startColor = _gachaModel.backgroundStar;
                main = _chestParticlesBackgrountSoftColour.main;
                main.startColor = _gachaModel.backgroundSoftColour;
                main = _chestParticlesPoints.main;
                main.startColor = _gachaModel.points;
            }

            foreach (GameObject particle in _particles)
            {
                particle.SetActive(true);
            }

            // The reset must come before AnimateMenu so that every tween starts from zero scale or
            // an off-screen position.
            ResetAnimation();

            AnimateMenu();

            // The preview character is built at level 0 with an empty inventory dictionary and the
            // injected player faction.
            CharacterDynamicModel dynamicModel = new CharacterDynamicModel()
            {
                level = 0,
            };
            Character character = new Character(_sale.FeaturedCharacter, dynamicModel, _gameTemplates.GetLeveling(), new System.Collections.Generic.Dictionary<string, zaltanix.corebase.Inventory>())
            {
                Faction = playerFaction,
            };

            _characterView = _characterController.Show(character, this.transform);

            // The preview is moved to (-1000, -1, -20) and turned 180 degrees around Y.
            _characterView.transform.position = new Vector3(-1000, -1, -20);
            _characterView.transform.rotation = Quaternion.Euler(0, 180f, 0);

            // Called once here so the stock label is filled before the first server-second tick
            // arrives.
            RefreshLimitedPurchases();

            _messageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
        }

        public void RefreshLimitedPurchases()
        {
            // Age in seconds since the sale started. Nothing is updated while the start time has
            // not yet passed.
            int age = _serverTimeController.GetServerTimestamp() - _sale.StartTime;

            if (age > 0)
            {
                // The seed comes from the last '-' separated part of the user id. That part needs
                // at least 6 characters, and its last 6 must parse as an integer: an id ending
                // "-00123456" gives "123456", which parses to 123456.
                string[] userSplitName = _userModel.Id.Split('-');

                if (userSplitName.Length > 0)
                {
                    string numbers = userSplitName[userSplitName.Length - 1];

                    if (numbers.Length > 5)
                    {
                        numbers = numbers.Substring(numbers.Length - 6, 6);

                        int digits = 0;

                        if (int.TryParse(numbers, out digits))
                        {
                            if (_userVariance == 0)
                            {
                                System.Random prng = new System.Random(digits);
                                // The first draw picks the sign and the second picks the magnitude
                                // as a fraction of the sale's Variance. For example, a Variance of
                                // 0.1 with a draw of 0.4 and a negative sign gives -0.04.
                                int mod = prng.Next(0, 2) == 0 ? -1 : 1;
                                _userVariance = _sale.Variance * (float)prng.NextDouble() * mod;
                            }

                            // ageProgress is the elapsed fraction of the sale. A zero duration
                            // leaves it at 0, so no threshold is ever counted as passed.
                            int duration = _sale.EndTime - _sale.StartTime;
                            float ageProgress = 0;

                            if (duration != 0)
                            {
                                ageProgress = (float)age / (float)duration;
                            }

                            int purchasesDone = 0;
                            // Counts how many increase thresholds, shifted by the user offset and
                            // clamped to 0..1, lie strictly below the elapsed fraction. For
                            // example, with Increases {0.25, 0.5, 0.75}, no offset and half the
                            // sale elapsed, only 0.25 counts, so 1 purchase is done.
                            for (int i = 0, count = _sale.Increases.Length; i < count; ++i)
                            {
                                float currentIncreaseProgress = _sale.Increases[i];
                                if (Mathf.Clamp(currentIncreaseProgress + _userVariance, 0, 1) < ageProgress)
                                {
                                    purchasesDone++;
                                }
                            }

                            // The count is capped at MaxPurchases - 1, so the label never shows
                            // less than 1. With MaxPurchases 5 and 1 purchase done, the label
                            // shows "4".
                            if (purchasesDone >= _sale.MaxPurchases)
                            {
                                purchasesDone = _sale.MaxPurchases - 1;
                            }
                            _availableStockLabel.text = (_sale.MaxPurchases - purchasesDone).ToString();
                        }
                    }
                }
            }
        }

        public ISale FindValidSale()
        {
            // Returns the first sale in the dynamic model's order that has a non-empty id,
            // resolves to a Sale in the warehouse and has not ended; otherwise it returns null.
            foreach (string saleId in _gameDynamicModel.Sales)
            {
                if (string.IsNullOrEmpty(saleId))
                {
                    continue;
                }
                if (!(_sales.Find(saleId) is Sale sale))
                {
                    continue;
                }

                if (!IsValidSale(sale))
                {
                    continue;
                }

                return sale;
            }

            return null;
        }

        public GachaPrizeModel GetGachaPrizeModel()
        {
            // Looks up the theme by the current sale's id, so _sale must already be set.
            return _gachaFXController.GetGachaByName(_sale.Id);
        }

        private bool IsValidSale(Sale sale)
        {
            if (sale == null)
            {
                return false;
            }

            // Only the end time is checked. A sale whose end time equals the current time is still
            // valid because the comparison is strict.
            if (sale.EndTime < _serverTimeController.Time)
            {
                return false;
            }

            return true;

        }

        //Open Animation
        private void AnimateMenu()
        {
            Ease easing = Ease.OutBack;

            // The first tween moves the title to z 0 over 0.5 s. Every later step is chained in
            // OnComplete, so the elements appear in order: title and pay button, gems, box, fill
            // materials with the constructor, then the info panels, the character info, the value
            // and timer, and finally the close button.
            _title.DOMoveZ(0, 0.5f).OnComplete(() =>
            {
                _title.DOScale(Vector3.one, _scaleTime).SetEase(easing);
                _payButton.DOScale(Vector3.one, _scaleTime).SetEase(easing).OnComplete(() =>
                {
                    _gems.DOScale(Vector3.one, _scaleTime).SetEase(easing).OnComplete(() =>
                    {
                        _box.DOScale(Vector3.one, _scaleTime).SetEase(easing).OnComplete(() =>
                        {
                            _fillMaterials.DOScale(Vector3.one, _scaleTime).SetEase(easing);
                            _constructor.DOScale(Vector3.one, _scaleTime).SetEase(easing).OnComplete(() =>
                            {
                                _constructorInfo.gameObject.SetActive(true); //Active reward info when constructor completed.
                                _boxInfo.gameObject.SetActive(true);
                                _gemsInfo.gameObject.SetActive(true);
                                _constructorInfo.DOLocalMoveX(0, _moveTime).SetEase(easing);
                                _boxInfo.DOLocalMoveX(15, _moveTime).SetEase(easing);
                                _gemsInfo.DOLocalMoveX(0, _moveTime).SetEase(easing);
                                _fillMaterialInfo.gameObject.SetActive(true); //Materials info
                                _fillMaterialInfo.DOLocalMoveX(0, _moveTime).SetEase(easing);
                                // The character panel slides to x -180. Its completion starts the
                                // value and timer scale-ins, which in turn reveal the close button
                                // last.
                                _characterInfo.DOLocalMoveX(-180, _moveTime).SetEase(easing).OnComplete(() =>
                                {
                                    _value.DOScale(Vector3.one, _scaleTime).SetEase(easing);
                                    _timer.DOScale(Vector3.one, _scaleTime).SetEase(easing).OnComplete(() =>
                                    {
                                        _closeButton.DOScale(Vector3.one, _scaleTime).SetEase(easing);
                                    });
                                });
                            });
                        });
                    });
                });
            });
        }

        protected void RefreshTime(Sale sale)
        {
            // Remaining seconds until the sale ends. For example, an EndTime of 1000 at server
            // time 940 gives 60, which is then formatted as readable time.
            int remainingTime = sale.EndTime - _serverTimeController.GetServerTimestamp();

            _timeLabel.text = remainingTime.ToReadableTime();
        }

        protected void OnSecondElapsed(IMessageBusEvent eventData)
        {
            if (_sale == null)
            {
                return;
            }

            RefreshTime(_sale);

            ServerTimeController.SecondElapsedEvent message = eventData as ServerTimeController.SecondElapsedEvent;

            // Once the tick reaches the end time the whole GameObject is deactivated. The stock
            // refresh below still runs for that tick.
            if (message.Time >= _sale.EndTime)
            {
                gameObject.SetActive(false);
            }

            RefreshLimitedPurchases();
        }

        private void ResetAnimation()
        {
            // Sets the start state that AnimateMenu tweens away from: elements at zero scale and
            // info panels off-screen at x -900, 500 or 800. The character info starts at x -1100
            // and keeps its current y.
            _title.localScale = Vector2.zero;
            _payButton.localScale = Vector2.zero;
            _gems.localScale = Vector2.zero;
            _box.localScale = Vector2.zero;
            _constructor.localScale = Vector2.zero;
            _fillMaterials.localScale = Vector2.zero;

            _constructorInfo.localPosition = new Vector2(-900, 0);
            // The box info is placed with a zero-duration tween instead of a direct position
            // assignment.
            _boxInfo.DOLocalMoveX(500, 0);
            _gemsInfo.localPosition = new Vector2(-900, 0);
            _value.localScale = Vector2.zero;
            _timer.localScale = Vector2.zero;
            _characterInfo.localPosition = new Vector2(-1100, _characterInfo.localPosition.y);
            _closeButton.localScale = Vector2.zero;
            _constructorInfo.gameObject.SetActive(false);
            _fillMaterialInfo.gameObject.SetActive(false);
            _fillMaterialInfo.localPosition = new Vector2(800, 0);
            _boxInfo.gameObject.SetActive(false);
            _gemsInfo.gameObject.SetActive(false);
        }

        public void OnCloseCallback()
        {
            // Hide comes first, then Clean frees the preview and ends the per-second updates, and
            // only then does control return to main-menu management.
            Hide();
            Clean();
            mainMenu.OnBackToManagement();
        }

        public void OnBuyCallback()
        {
            // The loading popup is fetched immediately, centred, given the purchase text and
            // initialized before it is shown. Both purchase callbacks hide it before continuing.
            LoadingPopup loadingPopup = _menuProvider.GetMenuNow<LoadingPopup>("UI_LoadingPopup");

            loadingPopup.SetLocalPosition(Vector3.zero);
            loadingPopup.SetDescription(LocalizationSystem.Localize("UI_PURCHASE_LOADING", LocalizationSystem.ECategory.UI));
            loadingPopup.Initialize();
            loadingPopup.Show();

            _salesSystem.Purchase(_sale.Id, (CallPurchaseSale reply) =>
            {
                loadingPopup.Hide();

                OnPurchaseSuccess(reply);
            }, () =>
            {
                loadingPopup.Hide();

                OnPurchaseError();
            });
        }

        private void OnPurchaseSuccess(CallPurchaseSale reply)
        {
            // Collect effects play for the in-app template's three resource slots; empty or "-"
            // slots are skipped.
            InAppStaticModel inAppModel = _gameTemplates.GetInApp(_sale.InAppId);

            ShowResourceReward(inAppModel.resource1);
            ShowResourceReward(inAppModel.resource2);
            ShowResourceReward(inAppModel.resource3);

            zaltanix.coreserver.calls.gachas.GachaPrizesModel[] prizes = reply.prizes;

            // The prize menu is opened only when the reply carries prizes. It is tagged with type
            // "Sale" and the sale id, its prizes are set and processed, and the featured spin's
            // box is selected before it is shown.
            if (prizes.Length > 0)
            {
                GachaPrizeMenu menu = _menuProvider.GetMenuNow<GachaPrizeMenu>("UI_GachaPrizeMenu");
                menu.Type = "Sale";
                menu.Id = _sale.Id;
                menu.Initialize();
                menu.SetGachaPrizes(prizes);
                menu.ProcessGachas();
                menu.SetEndCallback(OnGachaMenuEnds);
                menu.SelectBox(_sale.FeaturedSpinImageName);
                menu.Show();
            }
            // The offer closes after every successful purchase, whether or not prizes were shown.
            OnCloseCallback();
        }

        private void OnGachaMenuEnds()
        {
        }

        private void OnPurchaseError()
        {
            // A single-button popup: the cancel button is disabled and accepting runs no callback.
            ConfirmationPopup popup = _menuProvider.GetMenuNow<ConfirmationPopup>("UI_ConfirmationPopup");

            popup.Initialize();
            popup.SetLocalPosition(Vector3.zero);
            popup.SetAcceptCallback(null);
            popup.SetDescription(LocalizationSystem.Localize("UI_PURCHASE_ERROR", LocalizationSystem.ECategory.UI));
            popup.SetAcceptText(LocalizationSystem.Localize("UI_ACCEPT", LocalizationSystem.ECategory.UI));
            popup.DisableCancelButton();
            popup.Show();
        }

        private void ShowResourceReward(string resourceName)
        {
            // An empty name or "-" marks an unused reward slot in the in-app template.
            if (string.IsNullOrEmpty(resourceName))
            {
                return;
            }

            if (resourceName == "-")
            {
                return;
            }

            // The effect starts at this menu's world position.
            _resourcesController.ShowCollectFX(resourceName, transform.position);
        }

        private void SendShowAnalytic(Sale sale)
        {
            // The design event carries the sale id with the path Sales, the current funnel id,
            // then Show; its second argument is passed as null.
            DesignEvent analyticEvent = new DesignEvent(sale.Id, null, new string[] { "Sales", _funnelSystem.FunnelId, "Show" });
            _analyticsProvider.SendEvent(analyticEvent);
        }
    }
}
