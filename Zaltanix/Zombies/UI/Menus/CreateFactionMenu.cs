/*
 * Form for creating a faction. The player picks a color from pooled toggles, a shield base and an
 * insignia from two scrollers, and enters a name and description. Every pick updates one selected
 * index and rebuilds a preview shield from a temporary clan model. Creating builds the same
 * visuals dictionary, shows a loading popup and calls the clan system. The callback hides the
 * loading popup and either reports the error or stores the new clan's id, name and visuals on the
 * local player, then moves the main menu to its own-faction state. CleanMenu returns the toggles
 * to the pool and resets the selections and text fields.
 */
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.Clans.Model;
using Zaltanix.Frameworks.Clans.Systems;
using Zaltanix.Frameworks.MVC;
using zaltanix.coreserver.controllers;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Model.User;
using Zaltanix.Zombies.Views.Factions;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    public class CreateFactionMenu : Menu
    {
        [Inject(Id = "colorTooglePool")]
        private ObjectPool _colorTogglePool;
        [Inject]
        private ClanSystem _clanSystem;
        [Inject]
        private ServerTimeController _serverTime;
        [Inject(Id = "localplayer")]
        private UserModel _player;
        [Inject]
        private zaltanix.ui.MenuProvider _menuProvider;

        /// <summary>
        /// Palette offered as toggles. It must hold at least one color, since
        /// _colors[_colorSelectedIndex] is read with index 0 for both the preview and the request.
        /// </summary>
        [SerializeField]
        Color[] _colors;
        [SerializeField]
        Transform _colorContent;

        [SerializeField]
        private FactionShieldEnhancedScroller _baseScroller;
        [SerializeField]
        private FactionShieldEnhancedScroller _insigniaScroller;

        [SerializeField]
        private FactionCellView _shieldWidget;

        [SerializeField]
        private ToggleGroup _colorToggleGroup;

        [SerializeField]
        private TMP_InputField _nameInputText;
        [SerializeField]
        private TMP_InputField _descInputText;

        /// <summary>
        /// Indices into _colors and the two scrollers; CleanMenu resets all three to 0.
        /// </summary>
        private int _colorSelectedIndex;
        private int _baseShieldSelectedIndex;
        private int _insigniaSelectedIndex;

        [HideInInspector]
        public MainMenu mainMenu;

        /// <summary>
        /// Toggle objects taken from _colorTogglePool, kept so that CleanMenu can give them back.
        /// </summary>
        private List<GameObject> _colorObjects = new List<GameObject>();

        protected override void CleanMenu()
        {
            for (int i = 0; i < _colorObjects.Count; i++)
            {
                _colorTogglePool.Free(_colorObjects[i]);
            }
            _colorObjects.Clear();

            _baseScroller.Clean();
            _insigniaScroller.Clean();

            _colorSelectedIndex = 0;
            _baseShieldSelectedIndex = 0;
            _insigniaSelectedIndex = 0;

            _nameInputText.text = string.Empty;
            _descInputText.text = string.Empty;
        }

        protected override void ShowMenu()
        {
            RefreshShield();
        }

        protected override void HideMenu()
        {
        }

        protected override void InitializeMenu()
        {
            // The pool is initialized before CreateToogles takes objects from it.
            _colorTogglePool.Initialize();
            CreateToogles();

            // Each scroller reports the chosen index through this callback, which stores it and
            // redraws the preview.
            _baseScroller.SetOnIndexChanged((index) =>
            {
                _baseShieldSelectedIndex = index;
                RefreshShield();
            });
            _baseScroller.Initialize();

            _insigniaScroller.SetOnIndexChanged((index) =>
            {
                _insigniaSelectedIndex = index;
                RefreshShield();
            });
            _insigniaScroller.Initialize();
        }

        public void OnCreateFactionButtonClicked()
        {
            // The base index feeds both ShieldBase and ShieldInsideBase, so the two always match.
            // For example, base 2, insignia 5 and pure red give "ShieldBase2",
            // "ShieldInsideBase2", "ShieldInsignia5" and "#FF0000FF" (RGBA hex).
            Dictionary<string, string> visuals = new Dictionary<string, string>() {
                { "ShieldBase", "ShieldBase" + _baseShieldSelectedIndex },
                { "ShieldInsideBase", "ShieldInsideBase" + _baseShieldSelectedIndex },
                { "ShieldInsignia", "ShieldInsignia" + _insigniaSelectedIndex },
                { "ColorShield", "#" + ColorUtility.ToHtmlStringRGBA(_colors[_colorSelectedIndex]) }
            };

            // The loading popup is fetched by name and shown before the request;
            // OnCreateClanCallback fetches it by the same name to hide it.
            LoadingPopup loadingPopup = _menuProvider.GetMenuNow<LoadingPopup>("UI_LoadingPopup");
            loadingPopup.SetLocalPosition(Vector3.zero);
            loadingPopup.SetDescription(LocalizationSystem.Localize("UI_PURCHASE_LOADING", LocalizationSystem.ECategory.UI));
            loadingPopup.Initialize();
            loadingPopup.Show(false);

            _clanSystem.Create(
                _nameInputText.text,
                _descInputText.text,
                visuals,
                OnCreateClanCallback
            );
        }
        private void OnCreateClanCallback(IClan clan, EClanOperationError error)
        {
            _menuProvider.GetMenuNow<LoadingPopup>("UI_LoadingPopup").Hide(false);
            // Any error other than NONE is reported through FactionsMenu and leaves the player's
            // clan data unchanged.
            if (error != EClanOperationError.NONE)
            {
                FactionsMenu.ShowClanError(_clanSystem, error);
                return;
            }

            _player.clanId = clan.Id;
            _player.clanName = clan.Name;
            Dictionary<string, string> clanVisuals = new Dictionary<string, string>();
            // Copies every visual key of the returned clan, so the player's visuals come from that
            // clan rather than from the local selection.
            foreach (string key in clan.VisualElements)
            {
                clanVisuals.Add(key, clan.GetVisualValue(key));
            }

            _player.clanVisuals = clanVisuals;
            IsVisible = true;

            Hide(false);
            mainMenu.TransitionTo(MainMenu.EState.OwnFaction);
        }
        /// <summary>
        /// Joins "ID", the server timestamp, a dash and the player id; for example, timestamp 1000
        /// and player "p7" give "ID1000-p7".
        /// </summary>
        public string GenerateClanID()
        {
            return "ID" + _serverTime.GetServerTimestamp() + "-" + _player.Id;
        }

        public void OnCloseButtonClicked()
        {
            Hide(false);
            mainMenu.TransitionTo(MainMenu.EState.SearchFactions);
        }

        private void CreateToogles()
        {
            for (int i = 0; i < _colors.Length; i++)
            {
                var pooledObject = _colorTogglePool.Provide();
                ColorToggleWidget widget = pooledObject.GetComponent<ColorToggleWidget>();
                // A pooled object without a ColorToggleWidget is logged and skipped, so that color
                // gets no toggle.
                if (widget == null)
                {
                    Debug.LogWarning("Object " + pooledObject.name + " has no Toggle component");
                    continue;
                }

                // A copy of the loop variable, so each closure selects its own color rather than
                // sharing i.
                int index = i;

                // Only the first toggle gets true for this argument, matching _colorSelectedIndex
                // starting at 0. The callback acts only on activation, so the group turning the
                // previous toggle off does not change the selection.
                widget.Initialize(_colorToggleGroup, _colors[i], i == 0, (active) =>
                {
                    if (active)
                    {
                        SelectColor(index);
                    }
                });

                var widgetTransform = widget.transform;
                widgetTransform.SetParent(_colorContent);
                widgetTransform.localScale = Vector3.one;
                _colorObjects.Add(widget.gameObject);
            }
        }

        private void SelectInsignia(int index)
        {
            _insigniaSelectedIndex = index;

            RefreshShield();
        }

        private void SelectShield(int index)
        {
            _baseShieldSelectedIndex = index;

            RefreshShield();
        }

        private void SelectColor(int index)
        {
            _colorSelectedIndex = index;

            RefreshShield();
        }

        private void RefreshShield()
        {
            // A throwaway Clan wrapped around a dynamic model lets the shield widget draw the
            // current choices before any clan exists.
            Clan clan = new Clan();
            ClanDynamicModel dynamicModel = new ClanDynamicModel();
            Dictionary<string, string> visuals = new Dictionary<string, string>()
            {
                { "ShieldBase", "ShieldBase" + _baseShieldSelectedIndex },
                { "ShieldInsideBase", "ShieldInsideBase" + _baseShieldSelectedIndex },
                { "ShieldInsignia", "ShieldInsignia" + _insigniaSelectedIndex },
                { "ColorShield", "#" + ColorUtility.ToHtmlStringRGBA(_colors[_colorSelectedIndex]) },

            };
            dynamicModel.visuals = visuals;
            clan.AssociateWith(dynamicModel);

            _shieldWidget.UpdateView(clan);
        }
    }
}
