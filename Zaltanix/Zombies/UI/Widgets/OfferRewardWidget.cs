/*
 * Reward entry in an offer: it exposes the resource id set in the inspector and lets callers set
 * its value text, label text, icon and visibility.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class OfferRewardWidget : MonoBehaviour
    {
        [SerializeField] private string _resource;
        [SerializeField] private TextMeshProUGUI _valueLabel;
        [SerializeField] private TextMeshProUGUI _resourceLabel;
        [SerializeField] private Image _icon;

        /// <summary>
        /// Read-only; the id comes only from the serialized field.
        /// </summary>
        public string Resource => _resource;

        /// <summary>
        /// Write-only; setting it turns the whole GameObject on or off, and nothing stores the
        /// value.
        /// </summary>
        public bool IsActivated
        {
            set => gameObject.SetActive(value);
        }

        public void SetValueLabel(string text)
        {
            _valueLabel.text = text;
        }

        public void SetIcon(Sprite icon)
        {
            _icon.sprite = icon;
        }

        public void SetResourceLabel(string text)
        {
            _resourceLabel.text = text;
        }
    }
}
