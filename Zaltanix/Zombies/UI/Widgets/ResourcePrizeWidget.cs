/*
 * Gacha prize display: after SetGachaPrize, showing it fills the name, quantity and icon from the
 * prize. The prize's json field serves as the resource id for both the name localization and the
 * icon lookup.
 */
using TMPro;
using UnityEngine.UI;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Localization;
using zaltanix.coreserver.calls.gachas;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ResourcePrizeWidget : Menu
    {
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI quantityLabel;
        public Image icon;

        [Inject] private IconManager _iconManager;

        /// <summary>
        /// Must be set before ShowMenu, which reads it without a null check.
        /// </summary>
        private GachaPrizesModel _prize;

        public void SetGachaPrize(GachaPrizesModel prize)
        {
            _prize = prize;
        }

        protected override void ShowMenu()
        {
            // The object is activated on show, but HideMenu does not deactivate it.
            gameObject.SetActive(true);
            // The localization key is "RES_" followed by the json value.
            nameLabel.text = ("RES_" + _prize.json).Localize();
            quantityLabel.text = "x" + _prize.value.ToDotSeparated();
            icon.sprite = _iconManager.Get(_prize.json);
        }

        protected override void HideMenu() { }
        protected override void InitializeMenu() { }
        protected override void CleanMenu() { }
    }
}
