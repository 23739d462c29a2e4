/*
 * Reusable confirmation dialog that callers configure through its setters before showing it:
 * description, button texts, accept and cancel callbacks, an optional resource cost and a
 * position. The accept, cancel and close buttons hide the popup and then run the matching
 * callback. HideMenu resets the callbacks, the resource data and the cost panel, so every use must
 * set them again. The stored position is reapplied when the in-animation starts and on hide. An
 * optional dark background is shown and hidden alongside the animations.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Zombies.Utils.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DoozyUI;

namespace Zaltanix.Zombies.UI.Menus
{
    public class ConfirmationPopup : Menu
    {
        [Inject]
        private IconManager _iconManager;

        [SerializeField]
        private UIElement _uiElement;
        [SerializeField]
        private TextMeshProUGUI _descriptionLabel;
        [SerializeField]
        private TextMeshProUGUI _acceptButtonLabel;
        [SerializeField]
        private GameObject _cancelButton;
        [SerializeField]
        private TextMeshProUGUI _cancelButtonLabel;
        [SerializeField]
        private UIElement _darkBackground;

        public GameObject ResourcesInfoObj;
        public Image ResourceIcon;
        public TextMeshProUGUI ResourceAmount;
        public Button AcceptButton;

        [Header("PremiumColorBlock")]
        public ColorBlock PremiumColorBlock;
        [Header("MaterialsColorBlock")]
        public ColorBlock MaterialsColorBlock;
        [Header("SuppliesColorBlock")]
        public ColorBlock SuppliesColorBlock;
        [Header("CharCurrencyColorBlock")]
        public ColorBlock CharCurrencyColorBlock;

        /// <summary>
        /// Signature of the parameterless callbacks run by the accept and cancel buttons.
        /// </summary>
        public delegate void OnClicked();

        private OnClicked _acceptCallback;
        private OnClicked _cancelCallback;
        /// <summary>
        /// World-space position for the popup, reapplied by OnInAnimationStart and HideMenu.
        /// </summary>
        private Vector3 _newPosition;

        private string _resourceType;
        private int _resourceAmount;
        private ColorBlock _resourceColorBlock;

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
            _newPosition = position;
        }

        public void SetLocalPosition(Vector3 localPosition)
        {
            transform.localPosition = localPosition;
            // Stores the resulting world position rather than the local one, because _newPosition
            // is applied through transform.position.
            _newPosition = transform.position;
        }

        public void SetAcceptCallback(OnClicked acceptCallback)
        {
            _acceptCallback = acceptCallback;
        }

        public void SetCancelCallback(OnClicked cancelCallback)
        {
            _cancelCallback = cancelCallback;
        }

        public void SetDescription(string text)
        {
            _descriptionLabel.text = text;
        }

        public void SetAcceptText(string text)
        {
            _acceptButtonLabel.text = text;
        }

        public void SetCancelText(string text)
        {
            _cancelButtonLabel.text = text;
        }

        public void SetResourcesData(string resourceType, int resourceAmount)
        {
            _resourceType = resourceType;
            _resourceAmount = resourceAmount;

            switch (_resourceType)
            {
                case "gems":
                    _resourceColorBlock = PremiumColorBlock;
                    break;
                case "materials":
                    _resourceColorBlock = MaterialsColorBlock;
                    break;
                case "supplies":
                    _resourceColorBlock = SuppliesColorBlock;
                    break;
                case "characters_currency":
                    _resourceColorBlock = CharCurrencyColorBlock;
                    break;
                // Any key other than the four listed, including null, falls back to Unity's
                // default color block.
                default:
                    _resourceColorBlock = ColorBlock.defaultColorBlock;
                    break;
            }

            AcceptButton.colors = _resourceColorBlock;      
            ResourceAmount.text = resourceAmount.ToDotSeparated("N0");
            ResourceAmount.color = _resourceColorBlock.normalColor;

            ResourceIcon.sprite = _iconManager.Get(resourceType);
            ResourcesInfoObj.SetActive(true);
        }

        protected override void InitializeMenu()
        {
            // The cost panel starts hidden and is revealed only by SetResourcesData.
            ResourcesInfoObj.SetActive(false);
        }

        protected override void CleanMenu()
        {
        }

        protected override void ShowMenu()
        {
        }

        protected override void HideMenu()
        {
            transform.position = _newPosition;

            // Because the callbacks are cleared here, a later showing that sets no new callbacks
            // runs nothing on click.
            _acceptCallback = null;
            _cancelCallback = null;

            _resourceType = string.Empty;
            _resourceAmount = -1;
            _resourceColorBlock = ColorBlock.defaultColorBlock;

            ResourcesInfoObj.SetActive(false);
        }

        public void OnInAnimationStart()
        {
            transform.position = _newPosition;
            // The dark background is optional; both animation hooks skip it when it is unset.
            if (_darkBackground != null)
            {
                _darkBackground.Show(false);
            }
        }

        public void OnOutAnimationStart()
        {
            if (_darkBackground != null)
            {
                _darkBackground.Hide(false);
            }
        }

        public void OnAcceptButtonClick()
        {
            // The callback is read before Hide because HideMenu clears _acceptCallback; reading it
            // afterwards could lose it.
            var callback = _acceptCallback;

            Hide(false);

            if (callback != null)
            {
                callback();
            }
        }

        public void OnCancelButtonClick()
        {
            // Same ordering as the accept path: copy first, then hide, then invoke.
            var callback = _cancelCallback;

            Hide(false);

            if (callback != null)
            {
                callback();
            }
        }
        
        public void OnCloseButtonClick()
        {
            // A visible cancel button makes close behave like cancel. In a one-button popup, close
            // runs the accept callback instead.
            if (_cancelButton.activeInHierarchy)
            {
                OnCancelButtonClick();
            }
            else
            {
                OnAcceptButtonClick();
            }
        }

        public void EnableCancelButton()
        {
            _cancelButton.SetActive(true);
        }

        public void DisableCancelButton()
        {
            _cancelButton.SetActive(false);
        }
    }
}
