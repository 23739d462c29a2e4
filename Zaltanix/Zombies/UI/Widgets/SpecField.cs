/*
 * Stat row showing a localized name, an icon and a formatted value, with an optional increase
 * shown for the next level.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Zombies.Utils.Localization;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class SpecField : MonoBehaviour
    {
        public TextMeshProUGUI nameLabel;
        public Image icon;
        public TextMeshProUGUI valueLabel;
        public TextMeshProUGUI nextValueLabel;

        public void Enable(string nameKey, Sprite iconSprite, string valueFormatKey, float value, float nextValue, int level, int maxLevel, bool animated)
        {
            // The short overload runs first and hides the next-value label, which is then shown
            // again only if needed.
            Enable(nameKey, iconSprite, valueFormatKey, value, animated);
            // Shown only below max level and when the value actually changes; e.g. level 2 of 5,
            // value 10, next 12.5 shows the difference 2.5.
            nextValueLabel.gameObject.SetActive(level < maxLevel && nextValue != value);
            // The text is written even while the label is hidden, with a "+" prefix before the
            // difference.
            nextValueLabel.text = "+" + (nextValue - value).ToDotSeparated("N1");
        }

        public void Enable(string nameKey, Sprite iconSprite, string valueFormatKey, float value, bool animated)
        {
            gameObject.SetActive(true);
            nameLabel.text = nameKey.Localize();
            icon.sprite = iconSprite;
            // The localized string is used as a format string, with the formatted value as
            // argument {0}.
            valueLabel.text = string.Format(valueFormatKey.Localize(), value.ToDotSeparated("N1"));
            nextValueLabel.gameObject.SetActive(false);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}
