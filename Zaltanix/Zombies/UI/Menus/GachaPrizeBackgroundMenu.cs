/*
 * A menu that holds the chest background image. All four lifecycle hooks are empty, so
 * GachaPrizeMenu's calls on it do only what the base Menu does.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Zaltanix.Zombies.UI.Menus
{
    public class GachaPrizeBackgroundMenu : Menu
    {
        public Image                _chestBackground;

        protected override void InitializeMenu()
        { 
        }

        protected override void CleanMenu()
        {
        }

        protected override void ShowMenu()
        {
        }

        protected override void HideMenu()
        {
        }
    }
}
