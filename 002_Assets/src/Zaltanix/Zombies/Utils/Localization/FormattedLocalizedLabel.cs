using TMPro;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Localization
{
    public class FormattedLocalizedLabel : MonoBehaviour
    {
        public string key;
        public LocalizationSystem.ECategory category;
        public TextMeshProUGUI label;

        public void Localize(params object[] args)
        {
            label.text = string.Format(key.Localize(category), args);
        }
    }
}
