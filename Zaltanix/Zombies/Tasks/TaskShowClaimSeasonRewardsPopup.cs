/*
 * Shows the season rewards claim popup when the tutorial is finished and the local player's inbox
 * holds a season message. When the popup is shown, completion waits until the popup's OnGachaEnd
 * callback fires. If no popup is needed, or the menu provider hands back null, the task completes
 * straight away. Of the injected services, only the menu provider, tutorial system and local
 * dynamic model are used.
 */
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.System;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.Statistics;
using Zaltanix.Game;
using Zaltanix.Zombies.Systems.Tutorial;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Menus.Seasons;
using zaltanix.taskmanager;
using zaltanix.ui;
using zaltanix.corebase.user;
using Zenject;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskShowClaimSeasonRewardsPopup : Task
    {
        [Inject] private MenuProvider _menuProvider;
        [Inject] private SeasonSystem _seasonSystem;
        [Inject] private UserController _userController;
        [Inject] private IWarehouse<ISeason> _seasonsWarehouse;
        [Inject] private TutorialSystem _tutorialSystem;
        [Inject] private StatisticsSystem _statisticsSystem;
        [Inject(Id = "localplayer")] private GameDynamicModel _gameDynamicModel;

        protected override void DoStart()
        {
            if (HasToShowPopUp())
            {
                _menuProvider.GetMenu<ClaimSeasonRewardsPopup>("UI_ClaimSeasonRewardsPopup",
                    ((menu) =>
                    {
                        // A null menu means the popup could not be obtained, so the task completes
                        // instead of waiting forever.
                        if (menu == null)
                        {
                            Complete();
                            return;
                        }

                        menu.Initialize();
                        // The menu is initialized before it is shown.
                        menu.Show(false);

                        // Completion is deferred to this callback, so the task keeps running while
                        // the popup is on screen.
                        menu.OnGachaEnd = () =>
                        {
                            Complete();
                        };
                    }));
            }
            else
            {
                Complete();
            }
        }

        private bool HasToShowPopUp()
        {
            // Until the tutorial is finished the popup is never shown, whatever the inbox holds.
            if (!_tutorialSystem.IsTutorialFinished) return false;
            InBoxModel inBoxModel = _gameDynamicModel.GetInbox();
            // Returns true on the first season message found. An empty inbox gives false.
            foreach (var pair in inBoxModel.messages)
            {
                Message message = pair.Value;
                // This GetType takes no argument and is compared to a MessageType, so it is the
                // message's own method and not Object.GetType.
                if (message.GetType() == Message.MessageType.Season)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
