/*
 * Builds a clan's shield from three icons, each fetched from the injected IconManager by a clan
 * visual value. It tints the inner base with the colour parsed from the clan's "ColorShield" value
 * as an HTML colour string.
 */
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Frameworks.Clans.Model;
using Zaltanix.Zombies.Utils.Data;
using Zenject;

namespace Zaltanix.Zombies.Views.Factions
{
    public class FactionCellView : MonoBehaviour
    {
        public Image shieldBase;
        public Image shieldInsideBase;
        public Image shieldInsignia;

        [Inject] private IconManager _iconManager;

        public void UpdateView(Clan clan)
        {
            shieldBase.sprite = _iconManager.Get(clan.GetVisualValue("ShieldBase"));
            shieldInsideBase.sprite = _iconManager.Get(clan.GetVisualValue("ShieldInsideBase"));
            shieldInsignia.sprite = _iconManager.Get(clan.GetVisualValue("ShieldInsignia"));
            ColorUtility.TryParseHtmlString(clan.GetVisualValue("ColorShield"), out Color color);
            shieldInsideBase.color = color;
        }
    }
}
