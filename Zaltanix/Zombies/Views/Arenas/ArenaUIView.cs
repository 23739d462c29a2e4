/*
 * Shows an arena's icon from the injected IconManager and a locked mark. The locked mark depends
 * on whether the arena is playable and on the user's Elo from UserController. RefreshState reads
 * the current Model, so it has to run after the arena has been shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Utils.Data;
using zaltanix.corebase.user;
using Zenject;

namespace Zaltanix.Zombies.Views.Arenas
{
    public class ArenaUIView : View<Arena>
    {
        public int index;
        public Image icon;
        public GameObject lockedMark;

        [Inject] private UserController _userController;
        [Inject] private IconManager _iconManager;

        protected override void Show(Arena model)
        {
            icon.sprite = _iconManager.Get(model.icon);
        }

        public void RefreshState()
        {
            // Locked when either check fails; e.g. a playable arena with min_elo 1500 stays locked
            // for a user at 1200.
            lockedMark.SetActive(!IsPlayable() || !HasEnoughElo());
        }

        public bool IsPlayable()
        {
            return Model.playable;
        }

        public bool HasEnoughElo()
        {
            // Reaching min_elo exactly counts as enough.
            return _userController.GetElo() >= Model.min_elo;
        }
    }
}
