/*
 * Base PlayMaker action for base camp menu actions. On entering a state it injects its own fields
 * and fetches the BaseCampMenu, so subclasses can use _menu after base.OnEnter.
 */
using zaltanix.ui;
using HutongGames.PlayMaker;
using Zaltanix.Zombies.Utils.Injection;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus.Actions
{
    public abstract class BaseCampMenuAction : FsmStateAction
    {
        [Inject] protected MenuProvider _menuProvider;

        protected BaseCampMenu _menu;

        public override void OnEnter()
        {
            // Must run before GetMenuNow, which uses the injected _menuProvider.
            InjectionSystem.Zenject.Inject(this);
            _menu = _menuProvider.GetMenuNow<BaseCampMenu>("UI_BaseCampMenu");
        }
    }
}
