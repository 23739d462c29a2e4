/*
 * Drives the welcome offer button. It searches the local player's sale ids for a sale that is
 * still running and has a store price. It then shows that sale's featured character and a
 * countdown updated by the per-second server time event, and opens the main menu's new offer state
 * when clicked. Show calls Initialize before anything else, because the button and the animation
 * components are looked up there. A flag keeps the time subscription from being added twice, and
 * Clean removes it.
 */
using System;
using zaltanix.corebase;
using zaltanix.coreserver.controllers;
using zaltanix.inapp;
using zaltanix.ui;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Extensions.Warehouses;
using Zaltanix.Zombies.Model.Sales;
using Zaltanix.Zombies.Model.User;
using Zaltanix.Zombies.Systems.Tutorial;
using Zaltanix.Zombies.UI.Animations;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets.Buttons
{
    [RequireComponent(typeof(Button))]
    public class WelcomeSaleButton : View<Sale>, IInitializable
    {
        [SerializeField]
        private Transform _container;

        [SerializeField]
        private Image _featuredCharacterImage;

        [SerializeField]
        private TextMeshProUGUI _timeLeftLabel;
        
        [Inject]
        private IWarehouse<ISale> _sales;

        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;
        
        [Inject]
        private ISalesSystem _salesSystem;

        [Inject]
        private ITimeProvider _timeProvider;

        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;

        [Inject]
        private IAssetProvider _assetProvider;

        [Inject]
        private TutorialSystem _tutorialSystem;

        [Inject]
        private MenuProvider _menuProvider;

        [Inject]
        private INativeInAppSystem _nativeInAppSystem;

        private Button _button;
        private IInAnimated _inAnimated;
        private IOutAnimated _outAnimated;
        /// <summary>
        /// Tracks whether OnSecondElapsed is subscribed, so repeated Show calls add it once and
        /// Clean removes it only when present.
        /// </summary>
        private bool _isSubscribed;

        /// <summary>
        /// Set as soon as the main menu is requested from a click, not when the menu actually
        /// appears.
        /// </summary>
        public bool HasShownPopup { get; private set; }
        
        /// <summary>
        /// Returns the first sale in the player's list order that passes IsValidSale. Empty ids,
        /// ids missing from the warehouse and entries that are not Sale objects are skipped; if
        /// none qualify, it returns null.
        /// </summary>
        public ISale FindValidSale()
        {
            foreach (var id in _gameDynamicModel.Sales)
            {
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }

                var sale = _sales.Find(id) as Sale;

                if (sale == null)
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

        /// <summary>
        /// An offer counts only when a valid sale exists and the tutorial has finished.
        /// </summary>
        public bool HasOfferToShow()
        {
            var result = FindValidSale() != null;
            return result && _tutorialSystem.IsTutorialFinished;
        }

        /// <summary>
        /// A sale is valid when the current time is still before its end time and its SKU has a
        /// native store entry.
        /// </summary>
        private bool IsValidSale(Sale sale)
        {
            if (sale == null)
            {
                return false;
            }

            if (_timeProvider.Time >= sale.EndTime)
            {
                return false;
            }

            if (!_nativeInAppSystem.nativeInApps.ContainsKey(sale.InApp.sku))
            {
                return false;
            }

            return true;
        }

        protected override void Show(Sale model)
        {
            // Component references must be cached before _button is used below.
            Initialize();
            // Re-enabling the button lets RefreshTimer play the out animation again after an
            // earlier expiry.
            _button.interactable = true;
            RefreshCharacter(model);
            RefreshTimer(model, _timeProvider.Time);
   
            if (!_isSubscribed)
            {
                _messageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
                _isSubscribed = true;
            }
        }

        public override void Clean()
        {
             if (_isSubscribed)
            {
                _messageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
                _isSubscribed = false;
            }
        }
        
        private Sequence InAnimation()
        {
            return _inAnimated.Animation();
        }

        private Sequence OutAnimation()
        {
            return _outAnimated.Animation();
        }

        /// <summary>
        /// Hides the portrait when the sale has no featured character or no matching sprite. For a
        /// character id "abc", the path is "Characters/abc_featured_sale".
        /// </summary>
        private void RefreshCharacter(Sale sale)
        {
            if (sale.FeaturedCharacter == null)
            {
                _featuredCharacterImage.gameObject.SetActive(false);
                return;
            }

            var characterImageName = GenerateImageName(sale.FeaturedCharacter.id);
            var sprite = _assetProvider.ProvideResourceByName<Sprite>($"Characters/{characterImageName}");

            if (sprite == null)
            {
                _featuredCharacterImage.gameObject.SetActive(false);
                return;
            }

            _featuredCharacterImage.gameObject.SetActive(true);
            _featuredCharacterImage.sprite = sprite;
        }
        
        private void RefreshTimer(Sale sale, int time)
        {
            // With an end time of 1000 and a current time of 1000, timeLeft is 0 and the sale is
            // treated as expired.
            var timeLeft = sale.EndTime - time;
            
            if (timeLeft <= 0)
            {
                _timeLeftLabel.text = "-";
                // The interactable flag makes the expiry run once: the first expired tick disables
                // the button and plays the out animation, and later ticks return here.
                if (!_button.interactable) return;
                _button.interactable = false;
                var outAnimation = OutAnimation();
                outAnimation.Play();
            }
            else
            {
                _timeLeftLabel.text = timeLeft.ToReadableTime();
            }
        }

        private void OnSecondElapsed(IMessageBusEvent messageBusEvent)
        {
            // Events of any other type are ignored.
            var secondEvent = messageBusEvent as ServerTimeController.SecondElapsedEvent;
            if (secondEvent == null)
            {
                return;
            }

            RefreshTimer(Model, secondEvent.Time);
        }

        private static string GenerateImageName(string character)
        {
            return $"{character}_featured_sale";
        }

        private void ShowPopup(Sale sale)
        {
            // The menu is delivered through a callback. If it is null, nothing happens.
            _menuProvider.GetMenu<MainMenu>("UI_MainMenu", menu =>
            {
                if (menu == null)
                {
                    return;
                }

                menu.TransitionTo(MainMenu.EState.NewOfferMenu);
            });

            HasShownPopup = true;
        }

        public void OnClicked()
        {
            ShowPopup(Model);
        }

        #region IInitialize members
        /// <summary>
        /// Looks up the Button on this object, and the in and out animation components on the
        /// container.
        /// </summary>
        public void Initialize()
        {
            _button = GetComponent<Button>();
            _inAnimated = _container.GetComponent<IInAnimated>();
            _outAnimated = _container.GetComponent<IOutAnimated>();
        }
        #endregion
    }
}
