/*
 * Label with an icon, driven by two write-only properties: the resource id picks the icon through
 * the IconManager, and the amount sets the text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Zombies.Utils.Data;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ResourceRelatedLabel : MonoBehaviour
    {
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _label;

        [Inject] private IconManager _iconManager;

        public string ResourceId
        {
            // Only the sprite is kept; the id itself is not stored anywhere.
            set => _icon.sprite = _iconManager.Get(value);
        }

        public int Amount
        {
            set => _label.text = value.ToDotSeparated();
        }
    }
}
