/*
 * Chooses which main menu state to open when not in battle. It opens the offer menu when a valid
 * sale exists and the tutorial is finished; otherwise the battle log if the defense log is filled;
 * otherwise management. FindValidSale walks the local player's sale ids and returns the first sale
 * that exists, has not yet ended, and whose in-app sku is known to the native in-app system. Every
 * path completes the task within DoStart.
 */
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Systems.Tutorial;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Utils;
using zaltanix.taskmanager;
using zaltanix.inapp;
using zaltanix.ui;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskShowOfferMenu : Task
    {
        [Inject] private MenuProvider _menuProvider;
        [Inject] private IWarehouse<ISale> _sales;
        [Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;
        [Inject] private ITimeProvider _timeProvider;
        [Inject] private TutorialSystem _tutorialSystem;
        [Inject] private INativeInAppSystem _nativeInAppSystem;
        [Inject] private BattleController _battleController;

        protected override void DoStart()
        {
            // During an active battle the main menu state is left untouched.
            if (_battleController.Battle != null)
            {
                Complete();
                return;
            }

            MainMenu mainMenu = null;

            // mainMenu is only set if this callback runs before GetMenu returns. Otherwise it is
            // still null below, and the task completes without any transition.
            _menuProvider.GetMenu<MainMenu>("UI_MainMenu",
                (menu) =>
                {
                    mainMenu = menu;
                });

            if (mainMenu == null)
            {
                Complete();
                return;
            }

            if (HasOfferToShow())
            {
                // Returns early here, so the defense log is not checked once an offer is shown.
                mainMenu.TransitionTo(MainMenu.EState.NewOfferMenu);
                Complete();
                return;
            }
            else if(mainMenu.IsDefenseLogFilled())
            {
                mainMenu.TransitionTo(MainMenu.EState.BattleLog);
            }
            else
            {
                mainMenu.TransitionTo(MainMenu.EState.Management);
            }

            Complete();
            return;
        }

        public ISale FindValidSale()
        {
            // The order of the player's sale list decides which sale is returned when several are
            // valid. Empty ids are skipped, as are ids missing from the warehouse and entries that
            // are not a Sale.
            foreach(string saleId in _gameDynamicModel.Sales)
            {
                if (string.IsNullOrEmpty(saleId))
                {
                    continue;
                }

                Sale sale = _sales.Find(saleId) as Sale;
                if (sale == null)
                {
                    continue;
                }

                if(!IsValidSale(sale))
                {
                    continue;
                }

                return sale;
            }
            return null;
        }

        public bool HasOfferToShow()
        {
            bool existOffer = FindValidSale() != null;
            // Both a valid sale and a finished tutorial are needed. A sale alone is not enough
            // before the tutorial ends.
            return existOffer && _tutorialSystem.IsTutorialFinished;
        }

        private bool IsValidSale(Sale sale)
        {
            if(sale == null)
            {
                return false;
            }

            // A sale whose EndTime equals the current time already counts as ended.
            if (_timeProvider.Time >= sale.EndTime)
            {
                return false;
            }

            // A sale is rejected when its sku is not a key in the native in-app list.
            if (!_nativeInAppSystem.nativeInApps.ContainsKey(sale.InApp.sku))
            {
                return false;
            }

            return true;
        }
    }
}
