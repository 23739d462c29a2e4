/*
 * Writes the text for key in the chosen category into the label when Localize is called; Color is
 * write-only and tints the label.
 */
using TMPro;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Localization
{
    public class LocalizedLabel : MonoBehaviour
    {
        public string key;
        public LocalizationSystem.ECategory category;
        public TextMeshProUGUI label;

        public Color Color
        {
            set => label.color = value;
        }

        public void Localize()
        {
            label.text = key.Localize(category);
        }
    }
}
