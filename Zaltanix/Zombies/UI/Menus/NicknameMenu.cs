/*
 * Lets the player submit a new nickname. The accept handler checks the text's length locally,
 * shows a shared loading popup and sends an update-nick server call. On success it runs the
 * OnSuccess callback, disconnects chat and sends an add-to-actives call; on failure it shows the
 * error label. The loading popup is stored only when the menu provider invokes the callback passed
 * in InitializeMenu, so that callback must have run before the menu is hidden or accepted.
 */
namespace Zaltanix.Zombies.UI.Menus {
    using Zenject;
    using UnityEngine;
    using zaltanix.core.game.chat;
    using zaltanix.coreserver.calls;
    using TMPro;
    using Zaltanix.Zombies.Calls.BattleService.Calls;
    using zaltanix.coreserver.calls.user;
    using Zaltanix.Zombies.Utils.Localization;
    using zaltanix.ui;
    using Zaltanix.Zombies.Utils.Injection;

    public class NicknameMenu : Menu
    {
        [Header("Parameters")]
        public string loadingPopupMessageKey;

        [Header("References")]
        public TMP_InputField inputField;
        public TextMeshProUGUI errorLabel;

        public System.Action OnSuccess { get; set; }

        private LoadingPopup _loadingPopup;
        /// <summary>
        /// Set while the server call is pending and cleared in both reply callbacks; accept and
        /// cancel are ignored while it is set.
        /// </summary>
        private bool _isLoading;

        [Inject]
        private MenuProvider _menuProvider;

        [Inject]
        private ChatController _chatController;

        [Inject]
        private CallFactory _callFactory;

        protected override void ShowMenu() { }

        protected override void HideMenu()
        {
            _loadingPopup.Hide(true);
        }

        protected override void InitializeMenu()
        {
            _menuProvider.GetMenu<LoadingPopup>("UI_LoadingPopup", (LoadingPopup menu) =>
            {
                _loadingPopup = menu;
                if (!_loadingPopup.IsInitialized)
                {
                    _loadingPopup.Initialize();
                }
                _loadingPopup.Hide(true);
                _loadingPopup.SetDescription(LocalizationSystem.Localize(loadingPopupMessageKey, LocalizationSystem.ECategory.UI));
            });

            errorLabel.gameObject.SetActive(false);
        }

        protected override void CleanMenu() { }

        /// <summary>
        /// A nickname passes only with 4 to 12 characters inclusive: null or "" fails, "Bob" (3)
        /// fails, "Zombie" (6) passes, and a 13-character name fails.
        /// </summary>
        private bool IsValid(string nick)
        {
            if (string.IsNullOrEmpty(nick))
            {
                return false;
            }
            if (nick.Length > 12)
            {
                return false;
            }
            if (nick.Length < 4)
            {
                return false;
            }
            return true;
        }

        public void OnAcceptButtonClicked()
        {
            if (_isLoading)
            {
                return;
            }

            string nick = inputField.text;

            if (!IsValid(nick))
            {
                // The error label stays visible until a later success, or until the menu is
                // initialized again.
                errorLabel.gameObject.SetActive(true);
                return;
            }

            _loadingPopup.Show();
            _isLoading = true;

            CallUpdateNick updateNickCall = _callFactory.Create<CallUpdateNick>();
            updateNickCall.nick = inputField.text;

            // The first callback handles a successful reply and the second a failed one; both
            // clear the loading flag and hide the popup before doing anything else.
            updateNickCall.Call((CallBase call) => {
                _isLoading = false;
                _loadingPopup.Hide();

                if (OnSuccess != null)
                {
                    OnSuccess();
                }

                // Chat is disconnected only after OnSuccess has run.
                _chatController.Disconnect();

                // This call is resolved from the global Zenject container rather than created
                // through the injected call factory.
                var callAddToActives = InjectionSystem.Zenject.Resolve<CallAddToActives>();
                callAddToActives.Call();

                errorLabel.gameObject.SetActive(false);
            }, (CallBase call) => {
                _isLoading = false;
                _loadingPopup.Hide();

                errorLabel.gameObject.SetActive(true);
            });
        }

        public void OnCancelButtonClicked()
        {
            // Cancel is refused while a request is in flight, so the menu cannot be hidden before
            // a reply arrives.
            if (_isLoading)
            {
                return;
            }
            Hide();
        }
    }
}
