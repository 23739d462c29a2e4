/*
 * Holds inspector references to a price label, an icon and a button, with no behaviour of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class PriceButton : MonoBehaviour
    {
        public TextMeshProUGUI priceLabel;
        public Image icon;
        public Button button;
    }
}
