/*
 * Fills the label with the UI-category text for key, with Localize's arguments put into its
 * placeholders by string.Format.
 */
using TMPro;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Localization
{
    public class FormattedLocalizedLabel : MonoBehaviour
    {
        public string key;
        public TextMeshProUGUI label;

        public void Localize(params object[] args)
        {
            label.text = string.Format(key.Localize(), args);
        }
    }
}
