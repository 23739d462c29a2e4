/*
 * Lists every arena from the warehouse as a view inside a scroll rect. On show, it takes a camera
 * snapshot, turns the main camera off and scrolls to an arena; HideMenu turns the main camera back
 * on. Views are created in InitializeMenu, refreshed in ShowMenu and released in CleanMenu, so
 * ShowMenu relies on InitializeMenu having filled _arenaViews.
 */
using zaltanix.ui;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Arenas;
using UnityEngine;
using Zaltanix.Zombies.Controllers.Arena;
using Zaltanix.Zombies.Utils;
using Zenject;
using Zaltanix.Game;
using Zaltanix.Core.Analytics;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.UI.Utils;
using System.Collections.Generic;
using zaltanix.corebase.user;

namespace Zaltanix.Zombies.UI.Menus.Arenas
{
    public class ArenasMenu : Menu
    {
        [Inject]
        private ArenaController _arenaController;
        [Inject]
        private IWarehouse<Arena> _arenasWarehouse;
        [Inject]
        private SnapshotCamera _snapshotCamera;
        [Inject(Id = "mainCamera")]
        private CameraBoxedZoom _mainCamera;
        [Inject]
        private GameStaticModel _staticModel;
        [Inject(Id = "localplayer")]
        private GameDynamicModel _dynamicModel;
        [Inject]
        private IAnalyticsProvider _analytics;
        [Inject]
        private UserController _userController;
        [Inject]
        private MenuProvider _menuProvider;
        [Inject]
        private IEnemyProvider _enemyProvider;

        public UnityEngine.UI.ScrollRect scrollRect;
        [HideInInspector]
        public MainMenu mainMenu;

        /// <summary>
        /// Holds the views in the same order as their index values.
        /// </summary>
        private List<Views.Arenas.ArenaUIView> _arenaViews;

        protected override void InitializeMenu()
        {
            _arenaViews = new List<Views.Arenas.ArenaUIView>();

            int index = 0;
            // Views get consecutive indexes in warehouse enumeration order and are parented under
            // the scroll content.
            foreach(Arena arena in _arenasWarehouse)
            {
                var view = _arenaController.Show(arena) as Views.Arenas.ArenaUIView;
                view.index = index;
                view.GameObject.transform.SetParent(scrollRect.content);
                _arenaViews.Add(view);
                index++;
            }
        }

        protected override void CleanMenu()
        {
            // Views are released through the controller first, then the list is emptied.
            _arenaController.FreeAll();
            _arenaViews.Clear();
        }

        protected override void ShowMenu()
        {
            // The snapshot is taken while the main camera is still on, and the camera stays off
            // until HideMenu.
            _snapshotCamera.TakeSnapshot();
            _mainCamera.Camera.enabled = false;

            // Focus starts on the first view. The loop moves it to the last view that is both
            // playable and has enough Elo: if arenas 0–2 qualify and arena 3 does not, arena 2 is
            // focused.
            Views.Arenas.ArenaUIView firstArena = _arenaViews[0];

            for (int i = 0; i < _arenaViews.Count; i++)
            {
                // Each view is cleaned and rebuilt from its own model before its state is read.
                _arenaViews[i].Clean();
                _arenaViews[i].UpdateView(_arenaViews[i].Model);
                _arenaViews[i].RefreshState();

                if (_arenaViews[i].IsPlayable() && _arenaViews[i].HasEnoughElo())
                {
                    firstArena = _arenaViews[i];
                }
            }
            
            Focus(firstArena);
        }

        protected override void HideMenu()
        {
            // Returns quietly if the camera reference or its Camera is gone.
            if (_mainCamera == null)
            {
                return;
            }

            if (_mainCamera.Camera == null)
            {
                return;
            }

            _mainCamera.Camera.enabled = true;
        }

        /// <summary>
        /// Compares the MAIN_PLAYER character's level with the configuration's pvp_min_level. An
        /// equal level passes.
        /// </summary>
        private bool HasEnoughLevel()
        {
            Zombies.Model.Config.ConfigurationStaticModel config = _staticModel.GetConfiguration() as Zombies.Model.Config.ConfigurationStaticModel;
            int minPvpLevel = config.pvp_min_level;
            int playerLevel = _dynamicModel.GetCharacter("MAIN_PLAYER").level;
            return playerLevel >= minPvpLevel;
        }

        private bool HasNick()
        {
            // Any nick other than "guest" counts as set.
            return _userController.GetNick() != "guest";
        }

        private bool HasSupplies()
        {
            // True only for a supplies amount above zero.
            return _userController.GetResourceAmount("supplies") > 0;
        }

        /// <summary>
        /// Scrolls so the given arena view lines up with the scroll rect, offset by half the view's
        /// width.
        /// </summary>
        private void Focus(Views.Arenas.ArenaUIView arenaView)
        {
            float width = arenaView.rectTransform().rect.width;
            float viewportCenterOffset = width * 0.5f;
            // The new position is the content's position minus the view's position, both in scroll
            // rect space, shifted right by half the width (subtracting Vector3.left adds to x).
            // For example, content at x=0, view at x=400 and width 200 give 0 − 400 + 100 = −300.
            scrollRect.content.rectTransform().anchoredPosition =
            scrollRect.transform.InverseTransformPoint(scrollRect.content.position)
            - scrollRect.transform.InverseTransformPoint(arenaView.transform.position)
            - (Vector3.left * viewportCenterOffset);
        }
    }
}
