/*
 * Season rewards popup whose claim button hides it and then runs an optional callback.
 */
using System;

namespace Zaltanix.Zombies.UI.Menus.Seasons
{
    public class ClaimSeasonRewardsPopup : Menu
    {
        public Action OnGachaEnd { private get; set; }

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

        public void OnClaimButtonClick()
        {
            Hide();
            // The callback runs after Hide and is skipped if it was never set.
            OnGachaEnd?.Invoke();
        }
    }
}
