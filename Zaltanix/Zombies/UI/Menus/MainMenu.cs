/*
 * Drives the main base screen as a small state machine. InitializeMenu fetches the child screens
 * from the menu provider, gives most of them a back reference to this menu and initializes them.
 * After that, TransitionTo or the public button handlers switch screens: they check _state, hide
 * the screens that were showing, show the target and record the new state. Returning to Management
 * reshows both button areas and refreshes the button badges and the welcome sale button. It also
 * schedules a one-frame-delayed check that may enable the PVP tutorial, which is cancelled when
 * the menu is hidden or another screen is opened through these handlers.
 */
using System.Collections;
using zaltanix.ui;
using Zaltanix.Core.Game.Analytics;
using Zaltanix.Core.Game.Base.Model.Components;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Rooms;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Enums;
using Zaltanix.Zombies.Controllers.Ai;
using Zaltanix.Zombies.Controllers.Analytics;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.KeyValue;
using Zaltanix.Zombies.Controllers.Minigames;
using Zaltanix.Zombies.Controllers.Offers;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Commands;
using Zaltanix.Zombies.Controllers.Rooms.Events;
using Zaltanix.Zombies.Controllers.Tutorial;
using Zaltanix.Zombies.Controllers.Walls;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.User;
using Zaltanix.Zombies.Services;
using Zaltanix.Zombies.Systems.Rooms;
using Zaltanix.Zombies.UI.Menus.Arenas;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.UI.Widgets.Buttons;
using DoozyUI;
using zaltanix.kernel;
using zaltanix.corebase.session;
using Zaltanix.Core.Game.Base.Model.User;
using Zaltanix.Frameworks.Clans.Systems;
using Zaltanix.Frameworks.CombatLog.Systems;
using Zaltanix.Game;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Frameworks.Settings;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Base.Model.Sales; 
using Zaltanix.Zombies.UI.Menus.Offer;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// Concrete Menu whose ShowMenu, HideMenu, InitializeMenu and CleanMenu hooks are called from
    /// the base class Show, Hide, initialization and clean paths.
    /// </summary>
    public class MainMenu : Menu
    {
        /// <summary>
        /// Screens the main menu can be in. TransitionTo maps values to the handlers that open
        /// them, and most handlers compare against _state, so repeating a transition does nothing.
        /// Arenas instead toggles back to Management.
        /// </summary>
        public enum EState
        {
            Management,    // Default view
            Build,         // Build menus are displayed
            Edit,          // Edit menu is displayed and a edit sequence is executing
            Map,           // Displays a nav map
            Squad,         // Squad screen opened
            Arenas,        // Arenas screen opened open
            Quests,        // Quest screen opened
            Ranking,        // Ranking
            Shop,
         
            SearchFactions, // FIND CLANS
            CreateFaction, // CREATE CLAN
            OwnFaction, // DISPLAY CLAN CONTENT
            BattleLog,

            NewOfferMenu
        };

        // Top left button
        [SerializeField] private GameObject _clanButton;

        // Top right buttons
        [SerializeField] private GameObject _arenaButton;
        [SerializeField] private SquadMenuButton _squadButton;
        [SerializeField] private GameObject _editButton;
        [SerializeField] private BuildMenuButton _buildButton;
        [SerializeField] private GameObject _shopButton;

        // Widgets
        [SerializeField] private WelcomeSaleButton _welcomeSaleButton;
        
        // Roots
        public DoozyUI.UIElement rightArea;
        /// <summary>
        /// The two areas holding the top buttons; screens that keep part of the HUD visible hide
        /// only one of them instead of the whole menu.
        /// </summary>
        public DoozyUI.UIElement leftArea;

        // Notification containers
        [Header("Notifications")]
        public GameObject editNotificationContainer;

        // Notification labels
        public TMPro.TextMeshProUGUI editNotificationLabel;
        
        /// <summary>
        /// The map button icon doubles as a home button: homeSprite tinted black while Arenas is
        /// open, mapSprite tinted white in Management.
        /// </summary>
        [Header("Map Button")]
        public Image mapButtonIconRenderer;
        public Sprite mapSprite;
        public Sprite homeSprite;

        /// <summary>
        /// Per-room panel; showing it hides both areas, and hiding it can restore them.
        /// </summary>
        [Header("Contextual room menu")]
        public ContextualRoomWidget ContextualRoomWidget;

        // Local flags
        private EState _state = EState.Management;

        // DI
        [Inject(Id = "localplayer")] UserModel _player;
        [Inject] ClanSystem _clanSystem;
        [Inject] BaseCampController _baseCampController;
        [Inject] MenuProvider _menuProvider;
        [Inject] Kernel _kernel;
        /// <summary>
        /// Tutorial bound under its own injection id and enabled only from WaitAndEnableTutorial.
        /// </summary>
        [Inject(Id = "tutorial_PVP")] TutorialController _pvpTutorial;
        [Inject] GameStaticModel _gameStaticModel;
        [Inject] RoomSystem _roomSystem;
        [Inject] IWarehouse<QuestGroup> _questGroups;
        [Inject] ICombatLogSystem _combatLogSystem;
        [Inject] UserController _userController;

        // Child menus
        private BuildMenu _buildMenu;
        /// <summary>
        /// Child screens, assigned in the menu provider callbacks in InitializeMenu; the handlers
        /// dereference them, so they must be set before any transition runs.
        /// </summary>
        private BaseCampMenu _baseCampMenu;
        private SquadMenu _squadMenu;
        private ArenasMenu _arenasMenu;
        private QuestGroupMenu _questGroupMenu;
        /// <summary>
        /// Handle of the pending tutorial check, kept so StopWaitAndEnableTutorial can cancel it;
        /// null when nothing is pending.
        /// </summary>
        private Coroutine _waitAndEnableTutorialCoroutine;
        private RankingMenu _rankingMenu;
        private ShopMenu _shopMenu;
        private CombatLogMenu _combatLogMenu;

        private FactionsMenu _factionsMenu;
        private CreateFactionMenu _createFactionMenu;
        private OwnFactionMenu _ownFactionMenu;
        private NewOfferMenu _newOfferMenu;

        /// <summary>
        /// Requests each child screen by prefab name. Each callback stores the instance, sets its
        /// back reference where it has one and initializes it. EnableWidgets at the end does not
        /// depend on any of these callbacks.
        /// </summary>
        protected override void InitializeMenu()
        {
            _menuProvider.GetMenu<BuildMenu>("UI_BuildMenu", delegate (BuildMenu menu)
            {
                _buildMenu = menu;
                _buildMenu.mainMenu = this;
                _buildMenu.Initialize();
            });

            _menuProvider.GetMenu<BaseCampMenu>("UI_BaseCampMenu", delegate (BaseCampMenu menu)
            {
                _baseCampMenu = menu;
                _baseCampMenu.Initialize();
            });

            _menuProvider.GetMenu<SquadMenu>("UI_SquadMenu", delegate (SquadMenu menu)
            {
                _squadMenu = menu;
                _squadMenu.mainMenu = this;
                _squadMenu.Initialize();
            });

            _menuProvider.GetMenu<ArenasMenu>("UI_ArenasMenu", delegate (ArenasMenu menu)
            {
                _arenasMenu = menu;
                _arenasMenu.mainMenu = this;
                _arenasMenu.Initialize();
            });

            _menuProvider.GetMenu<QuestGroupMenu>("UI_QuestMenu", delegate (QuestGroupMenu menu)
            {
                _questGroupMenu = menu;
                _questGroupMenu.MainMenu = this;
                _questGroupMenu.Initialize();
            });

            _menuProvider.GetMenu<RankingMenu>("UI_RankingMenu", delegate (RankingMenu menu)
            {
                _rankingMenu = menu;
                _rankingMenu.MainMenu = this;
                _rankingMenu.Initialize();
            });

            _menuProvider.GetMenu<ShopMenu>("UI_ShopMenu", delegate (ShopMenu menu)
            {
                _shopMenu = menu;
                _shopMenu.mainMenu = this;
                _shopMenu.Initialize();
                // Purchases completed in the shop call back into OnPurchaseSuccess on this menu.
                _shopMenu.SetPurchaseSuccessCallback(this.OnPurchaseSuccess);
            });

            _menuProvider.GetMenu<RankingMenu>("UI_RankingMenu", delegate (RankingMenu menu)
            {
                _rankingMenu = menu;
                _rankingMenu.MainMenu = this;
                _rankingMenu.Initialize();
            });

            _menuProvider.GetMenu<FactionsMenu>("UI_Factions", delegate (FactionsMenu menu)
            {
                _factionsMenu = menu;
                _factionsMenu.mainMenu = this;
                _factionsMenu.Initialize();
            });

            _menuProvider.GetMenu<CreateFactionMenu>("UI_CreateFactionMenu", delegate (CreateFactionMenu menu)
            {
                _createFactionMenu = menu;
                _createFactionMenu.mainMenu = this;
                _createFactionMenu.Initialize();
            });

            _menuProvider.GetMenu<OwnFactionMenu>("UI_OwnFactionMenu", delegate (OwnFactionMenu menu)
            {
                _ownFactionMenu = menu;
                _ownFactionMenu.mainMenu = this;
                _ownFactionMenu.Initialize();
            });
            
            
            _menuProvider.GetMenu<RankingMenu>("UI_RankingMenu", delegate (RankingMenu menu)
            {
                _rankingMenu = menu;
                _rankingMenu.MainMenu = this;
                _rankingMenu.Initialize();
            });
            
            _menuProvider.GetMenu<CombatLogMenu>("UI_CombatLogMenu", delegate (CombatLogMenu menu) {
                _combatLogMenu = menu;
                _combatLogMenu.mainMenu = this;
                _combatLogMenu.Initialize();
            });
            _menuProvider.GetMenu<NewOfferMenu>("UI_NewOfferMenu", delegate(NewOfferMenu menu) {
                _newOfferMenu = menu;
                _newOfferMenu.mainMenu = this;
                _newOfferMenu.Initialize();
            });
            EnableWidgets();
        }
        /// <summary>
        /// Turns on the six top buttons; the welcome sale button is left to
        /// UpdateButtonsRelevantInfo and EnableFirstPopupMenu.
        /// </summary>
        public void EnableWidgets()
        {
            _arenaButton.SetActive(true);
            _clanButton.SetActive(true);
            _squadButton.gameObject.SetActive(true);
            _editButton.SetActive(true);
            _buildButton.gameObject.SetActive(true);
            _shopButton.SetActive(true);
        }

        public void EnableBuildButton()
        {
            _buildButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Besides turning on the arena button, reshows the left area with its animation, because
        /// instant is false.
        /// </summary>
        public void EnableArenaButton()
        {
            _arenaButton.SetActive(true);
            leftArea.Show(false);
        }

        /// <summary>
        /// Chooses one first popup. When an offer exists, it shows the welcome sale button filled
        /// with the sale FindValidSale returns. Otherwise a positive DefenseLogCounter opens
        /// BattleLog after half a second. For example, a counter of 3 with no offer starts
        /// GoToMenuWithDelay(0.5f, BattleLog), while any offer suppresses the log.
        /// </summary>
        public void EnableFirstPopupMenu()
        {
            if (_welcomeSaleButton.HasOfferToShow())
            {
                ISale sale = _welcomeSaleButton.FindValidSale();
                _welcomeSaleButton.UpdateView(sale);
                _welcomeSaleButton.gameObject.SetActive(true);
            }
            else
            {
                if (_baseCampMenu.DefenseLogCounter > 0)
                    StartCoroutine(GoToMenuWithDelay(0.5f, EState.BattleLog));
            }
        }

        /// <summary>
        /// Same counter test as the BattleLog branch of EnableFirstPopupMenu.
        /// </summary>
        public bool IsDefenseLogFilled()
        {
            return _baseCampMenu.DefenseLogCounter > 0;
        }

        /// <summary>
        /// Waits delay seconds of scaled time, then routes through TransitionTo so the target
        /// handler's usual state guard applies; disabling the object first stops the coroutine and
        /// the transition never happens.
        /// </summary>
        protected IEnumerator GoToMenuWithDelay(float delay, EState state)
        {
            yield return new WaitForSeconds(delay);
            TransitionTo(state);
        }

        /// <summary>
        /// Called from the base CleanInternal; resets only the state flag and leaves child screens
        /// and widgets as they are.
        /// </summary>
        protected override void CleanMenu()
        {
            _state = EState.Management;
        }
        /// <summary>
        /// Hides the six top buttons and also hides and cleans the welcome sale button, which
        /// EnableWidgets does not turn back on.
        /// </summary>
        public void DisableWidgets()
        {
            _clanButton.SetActive(false);
            _arenaButton.SetActive(false);
            _squadButton.gameObject.SetActive(false);
            _editButton.SetActive(false);
            _buildButton.gameObject.SetActive(false);
            _shopButton.SetActive(false);

            DisableWelcomeSaleButton();
        }

        public void DisableWelcomeSaleButton()
        {
            _welcomeSaleButton.gameObject.SetActive(false);
            _welcomeSaleButton.Clean();
        }

        /// <summary>
        /// Switches to Shop, then selects the section; the section is still applied when the menu
        /// is already in Shop and the switch itself does nothing.
        /// </summary>
        public void TransitionToShop(ShopMenu.Section section)
        {
            TransitionTo(MainMenu.EState.Shop);
            _shopMenu.SetCurrentSection(section);
        }

        /// <summary>
        /// Opens Build while keeping the main menu itself visible. It hides the listed screens and
        /// both areas one by one instead of calling HideAllMenus, so HideMenu does not run and the
        /// tutorial check is stopped explicitly.
        /// </summary>
        public void OnBuildButtonClicked()
        {
            if (_state == EState.Build) return;

            _baseCampMenu.Hide();
            _squadMenu.Hide();
            _arenasMenu.Hide();
            _questGroupMenu.Hide();
            _shopMenu.Hide();

            rightArea.Hide();
            leftArea.Hide();

            StopWaitAndEnableTutorial();

            _buildMenu.Show();
            _state = EState.Build;
        }

        /// <summary>
        /// Hides the listed child screens. With both flags true it then hides this whole menu,
        /// which through Menu.Hide runs HideMenu and cancels the tutorial check. With one flag
        /// false, only the other area is hidden: HideAllMenus(false) from Arenas hides the right
        /// area and keeps the left one. With both false, neither area is hidden.
        /// </summary>
        private void HideAllMenus(bool hideLeftArea = true, bool hideRightArea = true)
        {
            _baseCampMenu.Hide();
            _squadMenu.Hide();
            _arenasMenu.Hide();
            _questGroupMenu.Hide();
            _shopMenu.Hide();
            _buildMenu.Hide();

            _factionsMenu.Hide(true);
            _ownFactionMenu.Hide();

            if (hideLeftArea && hideRightArea)
            {
                this.Hide();
            }
            else if (hideLeftArea)
            {
                leftArea.Hide();
            }
            else if (hideRightArea)
            {
                rightArea.Hide();
            }
        }

        /// <summary>
        /// Single entry point for state changes by value, used by delayed and callback-driven
        /// transitions; the handlers own the guard, the hiding and the state update.
        /// </summary>
        public void TransitionTo(EState newState)
        {
            switch (newState)
            {
                case EState.Build:
                    OnBuildButtonClicked();
                    break;
                case EState.Edit:
                    OnEditModeButtonClicked();
                    break;
                case EState.Management:
                    OnBackToManagement();
                    break;
                case EState.Squad:
                    OnSquadButtonClicked();
                    break;
                case EState.Arenas:
                    OnArenasMenuButtonClicked();
                    break;
                case EState.Quests:
                    OnQuestMenuButtonClicked();
                    break;
                case EState.Shop:
                    OnShopMenuButtonClicked();
                    break;
                case EState.SearchFactions:
                    OnSearchFactionsMenuButtonClicked();
                    break;
                case EState.CreateFaction:
                    OnCreateFactionMenuButtonClicked();
                    break;
                case EState.OwnFaction:
                    OnOwnFactionMenuButtonClicked();
                    break;
                case EState.BattleLog:
                    OnBattleLogButtonClicked();
                    break;
                case EState.NewOfferMenu:
                    OnNewOfferClicked();
                    break;
                // Unmapped values only assert, which Unity reports in builds with assertions
                // enabled; _state is left unchanged.
                default:
                    Debug.Assert(false, "TransitionTo in MainMenu isn't defined for the state " + newState);
                    break;
            }
        }

        /// <summary>
        /// Pattern shared by the screen handlers: return if already there, hide the other screens
        /// and this menu, show the target, then record the state last.
        /// </summary>
        public void OnNewOfferClicked()
        {
            if (_state == EState.NewOfferMenu) return;
            HideAllMenus();
            _newOfferMenu.Show();
            _state = EState.NewOfferMenu;
        }

        /// <summary>
        /// Also stops the tutorial check directly. This covers the case where the main menu was
        /// already hidden, since Hide then returns early and skips HideMenu.
        /// </summary>
        public void OnBattleLogButtonClicked() {
            if (_state == EState.BattleLog)
                return;

            HideAllMenus();

            StopWaitAndEnableTutorial();

            _combatLogMenu.Show();
            _state = EState.BattleLog;
        }

        public void OnShopMenuButtonClicked()
        {
            if (_state != EState.Shop)
            {
                HideAllMenus();
                _shopMenu.Show();
                _state = EState.Shop;
            }
        }

        /// <summary>
        /// Resets the map icon sprite before opening the shop; the icon tint is left as it is.
        /// </summary>
        public void OnPremiumPlusButtonClicked()
        {
            mapButtonIconRenderer.sprite = mapSprite;
            OnShopMenuButtonClicked();
        }

        /// <summary>
        /// Players whose nick is "guest" must pick a nickname first; on success the popup closes
        /// and routing continues. Non-members go to SearchFactions and clan members go to
        /// OwnFaction. Named players take that same branch directly.
        /// </summary>
        public void OnFactionsMenuButtonClicked()
        {
            if (_userController.GetNick() == "guest")
            {
                _menuProvider.GetMenu<NicknameMenu>("UI_Nickname_Popup", delegate (NicknameMenu menu)
                {
                    // A null popup from the provider ends the request with nothing shown and the
                    // player stays on the current screen.
                    if (menu == null) { return; }
                    menu.Initialize();
                    menu.OnSuccess = delegate ()
                    {
                        menu.Hide();
                        if (!_clanSystem.IsMember())
                            TransitionTo(EState.SearchFactions);
                        else
                            TransitionTo(EState.OwnFaction);
                    };
                    menu.Show();
                });
            }
            else
            {
                if (!_clanSystem.IsMember())
                    TransitionTo(EState.SearchFactions);
                else
                    TransitionTo(EState.OwnFaction);
            }
        }

        /// <summary>
        /// Chat needs a nick other than "guest". For a guest, a successful nickname popup re-enters
        /// this method, so the nick check runs again before the chat menu opens.
        /// </summary>
        public void OnChatButtonClicked()
        {
            if (_userController.GetNick() != "guest")
            {
                _menuProvider.GetMenuNow<ChatMenu>("UI_ChatMenu").Show();
                return;
            }
            _menuProvider.GetMenu<NicknameMenu>("UI_Nickname_Popup", delegate (NicknameMenu menu)
            {
                menu.Initialize();
                menu.OnSuccess = delegate ()
                {
                    menu.Hide();
                    OnChatButtonClicked();
                };
                menu.Show();
            });
        }

        public void OnSearchFactionsMenuButtonClicked()
        {
            if (_state != EState.SearchFactions)
            {
                HideAllMenus();
                _factionsMenu.Show();
                _state = EState.SearchFactions;
            }
        }

        public void OnOwnFactionMenuButtonClicked()
        {
            if (_state != EState.OwnFaction)
            {
                HideAllMenus();
                _ownFactionMenu.Show();
                _state = EState.OwnFaction;
            }
        }

        public void OnCreateFactionMenuButtonClicked()
        {
            if (_state != EState.CreateFaction)
            {
                HideAllMenus();
                _createFactionMenu.Show();
                _state = EState.CreateFaction;
            }
        }
        
        public void OnSquadButtonClicked()
        {
            if (_state != EState.Squad)
            {
                HideAllMenus();
                _squadMenu.Show();
                _state = EState.Squad;
            }
        }

        /// <summary>
        /// Called when the squad screen closes; reshows both areas, then returns to Management.
        /// </summary>
        public void OnSquadMenuHide()
        {
            rightArea.Show();
            leftArea.Show();

            this.OnBackToManagement();
        }

        /// <summary>
        /// Puts the base camp view into edit mode before hiding the whole main menu with
        /// HideAllMenus.
        /// </summary>
        public void OnEditModeButtonClicked()
        {
            if (_state != EState.Edit)
            {
                _baseCampController.View.EnterEditMode();
                HideAllMenus();
                _state = EState.Edit;
            }
        }

        /// <summary>
        /// Toggle behind the map button. From Arenas it closes the screen and returns to
        /// Management. Otherwise it hides the clan button, shows the home icon in black, hides
        /// other screens and the right area while keeping the left one, opens Arenas and closes the
        /// room widget without reshowing the areas.
        /// </summary>
        public void OnArenasMenuButtonClicked()
        {
            if (_state == EState.Arenas)
            {
                _arenasMenu.Hide();
                _clanButton.SetActive(true);
                rightArea.Show();
                OnBackToManagement();
            }
            else
            {
                _clanButton.SetActive(false);
                mapButtonIconRenderer.sprite = homeSprite;
                mapButtonIconRenderer.color = Color.black;
                HideAllMenus(false);

                StopWaitAndEnableTutorial();

                _arenasMenu.Show();
                HideContextualRoomWidget(false);
                _state = EState.Arenas;
            }
        }

        public void OnQuestMenuButtonClicked()
        {
            if (_state != EState.Quests)
            {
                HideAllMenus();
                _questGroupMenu.Show();
                _state = EState.Quests;
            }
        }
        
        public void OnRankingMenuClicked()
        {
            if (_state != EState.Ranking)
            {
                HideAllMenus();

                StopWaitAndEnableTutorial();

                _rankingMenu.Show();
                _state = EState.Ranking;
            }
        }

        /// <summary>
        /// Sets Management before calling Show, so ShowMenu, which Show runs only when the menu was
        /// hidden, sees Management. The stop and restart at the end replace any check ShowMenu
        /// started, leaving one pending tutorial check. In between it refreshes badges, restores
        /// the map icon, the clan button and both areas, clears any room selection and shows the
        /// base camp screen.
        /// </summary>
        public void OnBackToManagement()
        {
            _state = EState.Management;

            UpdateButtonsRelevantInfo();

            // Show returns early when the menu is already visible, so the lines below do the
            // restoring in both cases.
            Show();

            mapButtonIconRenderer.sprite = mapSprite;
            mapButtonIconRenderer.color = Color.white;

            _clanButton.SetActive(true);

            rightArea.Show();
            leftArea.Show();

            // Force deselection of previous room
            _baseCampController.View.ForceDeselectPreviousRoom();

            _baseCampMenu.Show();

            StopWaitAndEnableTutorial();
            StartWaitAndEnableTutorial();
        }
        
        public void OnPurchaseSuccess()
        {
        }

        /// <summary>
        /// Runs from Menu.Show when the menu becomes visible. In Management it restarts the
        /// tutorial check, then it restores the clan button and both areas, hides the room widget
        /// instantly and refreshes the badges.
        /// </summary>
        protected override void ShowMenu()
        {
            if (_state == EState.Management)
            {
                StopWaitAndEnableTutorial();
                StartWaitAndEnableTutorial();
            }

            _clanButton.SetActive(true);
            rightArea.Show();
            leftArea.Show();
            ContextualRoomWidget.Hide(true);

            UpdateButtonsRelevantInfo();
        }

        /// <summary>
        /// Yields one frame so the transition that started it can finish. The state is rechecked
        /// afterwards because a transition in that frame may have left Management, and CanBeEnabled
        /// makes the final decision.
        /// </summary>
        private IEnumerator WaitAndEnableTutorial()
        {
            // Wait until the current command has been processed
            yield return null;

            // Checks that the current transition to a building
            // management is valid and enables the tutorial
            if (_state == EState.Management && _pvpTutorial.CanBeEnabled())
                _pvpTutorial.Enable();
        }

        /// <summary>
        /// Unity cannot start a coroutine on an inactive object, so nothing is scheduled while the
        /// menu's object is inactive in the hierarchy.
        /// </summary>
        private void StartWaitAndEnableTutorial()
        {
            if(gameObject.activeInHierarchy)
                _waitAndEnableTutorialCoroutine = StartCoroutine(WaitAndEnableTutorial());
        }

        /// <summary>
        /// Stops the pending check and clears the handle; with no pending check it does nothing.
        /// </summary>
        private void StopWaitAndEnableTutorial()
        {
            // Stop waiting the tutorial screen to be appear 
            if (_waitAndEnableTutorialCoroutine != null)
            {
                StopCoroutine(_waitAndEnableTutorialCoroutine);
                _waitAndEnableTutorialCoroutine = null;
            }
        }

        /// <summary>
        /// Hiding the menu cancels a pending tutorial check, so the tutorial is not enabled while
        /// the menu is hidden.
        /// </summary>
        protected override void HideMenu()
        {
            StopWaitAndEnableTutorial();
        }

        /// <summary>
        /// Refreshes the build, edit and squad badges, then shows the welcome sale button when an
        /// offer exists or hides and cleans it otherwise, and finally refreshes the base camp
        /// notifications. For the edit badge, a count of 2 shows the container labelled "2" and a
        /// count of 0 hides it. EnableFirstPopupMenu is called here only when an offer exists, so
        /// its delayed BattleLog branch is not reached from here.
        /// </summary>
        public void UpdateButtonsRelevantInfo()
        {
            int itemsToShow = 0;

            _buildButton.Refresh();

            itemsToShow = CalculateRelevantItemsForEditButton();

            editNotificationContainer.SetActive(itemsToShow > 0);
            editNotificationLabel.text = itemsToShow.ToString();

            _squadButton.Refresh();

            if (_welcomeSaleButton.HasOfferToShow())
            {
                EnableFirstPopupMenu();
            }
            else
            {
                DisableWelcomeSaleButton();
            }
            
            _baseCampMenu.RefreshNotifications();
        }

        private int CalculateRelevantItemsForEditButton()
        {
            int itemsToShow = 0;

            return itemsToShow;
        }

        /// <summary>
        /// Shows the panel for room and hides both areas so the panel has the screen;
        /// HideContextualRoomWidget reverses this.
        /// </summary>
        public void ShowContextualRoomWidget(RoomModel room)
        {
            ContextualRoomWidget.Show(room);
            rightArea.Hide();
            leftArea.Hide();
        }

        public bool IsContextualRoomWidgetShown()
        {
            return ContextualRoomWidget.IsShown;
        }

        /// <summary>
        /// Returns early when the panel is already hidden, so the areas are not reshown by a
        /// redundant call. Pass false to keep the areas hidden, as Arenas does.
        /// </summary>
        public void HideContextualRoomWidget(bool showRightArea = true)
        {
            if (!ContextualRoomWidget.IsShown)
                return;
            ContextualRoomWidget.Hide();
            if (showRightArea)
            {
                rightArea.Show();
                leftArea.Show();
            }
        }
    }
}
