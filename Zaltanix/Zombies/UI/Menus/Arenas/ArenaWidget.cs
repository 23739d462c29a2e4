/*
 * Widget with no setup or cleanup of its own: both hooks are empty.
 */
using Zaltanix.Core.UI.Utils;
using Zaltanix.Frameworks.DI;
using Zaltanix.Zombies.UI.Utils;
using Zaltanix.Zombies.UI.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Menus.Arenas
{
    public class ArenaWidget : Widget 
    {
        protected override void InitializeWidget() { }
        protected override void CleanWidget() { }
    }
}
