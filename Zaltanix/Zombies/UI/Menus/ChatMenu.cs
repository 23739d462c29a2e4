using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.Clans.Systems;
using zaltanix.config.model;
using zaltanix.config.provider;
using zaltanix.corebase.connect.events;
using zaltanix.corebase.coreclient;
using zaltanix.corebase.user;
using zaltanix.core.game.controllers;
using zaltanix.core.game.chat;
using zaltanix.core.model.chat;
using zaltanix.coreserver.controllers;
using zaltanix.core.model.user;
using zaltanix.mvc;
using Zaltanix.Zombies.Controllers.Chat;
using zaltanix.core.game.guis.usergui;
using zaltanix.util;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.UI.SubMenus;
using zaltanix.core.game.chat.events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using zaltanix.core.model.character;
using DoozyUI;
using Zaltanix.Zombies.Model.Chat;
using Zaltanix.Core.Analytics;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// Shows region or clan channel messages. MainMenu and BaseCampMenu are hidden while this menu
    /// is open and shown again on hide.
    /// </summary>
    public class ChatMenu : Menu
    {
        [Inject] private IWarehouse<zaltanix.core.model.character.Character> _characterWarehouse;
        [Inject] private ChatController _chatController;
        [Inject] private ChatSettings _chatSettings;
        [Inject] private ChatMessagesController _chatMessagesController;
        [Inject] private IMessageBus _messageBus;
        [Inject(Id = "mainCamera")] private CameraBoxedZoom _mainCamera;
        [Inject] private SnapshotCamera _snapshotCamera;
        [Inject] private zaltanix.ui.MenuProvider _menuProvider;
        [Inject] private UserController _userController;
        [Inject] private ChatMessageFactory _chatMessageFactory;
        [Inject] private ServerTimeController _serverTime;
        [Inject] private ClanSystem _clanSystem;
        [Inject] private Core.Analytics.IAnalyticsProvider _analyticsProvider;

        private List<ChatMessageView> _chatMessageViews;
        private System.Action<IMessageBusEvent> _onMessageRecieveEvent;
        private System.Action<IMessageBusEvent> _onChatConnectEvent;
        private System.Action<IMessageBusEvent> _onChatDisconnectEvent;

        [SerializeField] private TabButton _tabGeneral;
        [SerializeField] private TabButton _tabFaction;
        public VerticalLayoutGroup messagesParent;
        public TMP_InputField ChatInput;
        /// <summary>
        /// Views beyond this count are freed, oldest first, in AddMessage.
        /// </summary>
        [Range(10, 100)]
        public int chatMessagesLimit;

        private bool _hasLoadedMessages = false;
        private zaltanix.core.model.character.Character _user;
        public enum EChatMenuMode { REGION, FACTION }
        public EChatMenuMode ChatMenuMode;

        protected override void InitializeMenu()
        {
            ChatMenuMode = EChatMenuMode.REGION;
            _chatMessageViews = new List<ChatMessageView>();
            // Limits typing to the server-side maximum message length.
            ChatInput.characterLimit = _chatSettings.MaxMessageLength;
            // _user supplies the level written into outgoing messages.
            _user = _characterWarehouse.Find("MAIN_PLAYER-" + _userController.View.Model.id_user);
            SubscribeToEvents();
        }

        protected override void ShowMenu()
        {
            // The snapshot is taken while the main camera is still enabled, before it is switched
            // off.
            _snapshotCamera.TakeSnapshot();
            _mainCamera.Camera.enabled = false;

            // Updates timestamps that may have gone stale while the menu was hidden.
            RefreshTimeStamps();

            _menuProvider.GetMenu<MainMenu>("UI_MainMenu", (MainMenu menu) =>
            {
                if (menu == null) return;
                menu.Hide(false);
            });
            _menuProvider.GetMenu<BaseCampMenu>("UI_BaseCampMenu", (BaseCampMenu menu) =>
            {
                if (menu == null) return;
                menu.Hide(false);
            });

            // On the first show, the current channel is loaded including the user's own messages.
            if (!_hasLoadedMessages)
            {
                Debug.Log("Forcing LoadChatMessages!");
                ClearChatMessages();
                LoadChatMessages(true);
            }

            StartCoroutine(RefreshLayout());
        }

        protected override void CleanMenu()
        {
        }

        protected override void HideMenu()
        {
            _mainCamera.Camera.enabled = true;
            _menuProvider.GetMenu<MainMenu>("UI_MainMenu", (MainMenu menu) =>
            {
                if (menu == null) return;
                menu.Show(true);
            });
            _menuProvider.GetMenu<BaseCampMenu>("UI_BaseCampMenu", (BaseCampMenu menu) =>
            {
                if (menu == null) return;
                menu.Show(false);
            });
        }

        public void SubscribeToEvents()
        {
            // Handlers are kept in fields so the same delegate instances can be unsubscribed
            // later.
            _onMessageRecieveEvent = (IMessageBusEvent e) =>
            {
                ChatMessageReceivedEvent chatEvent = (ChatMessageReceivedEvent)e;
                // Own messages are skipped only while the menu is visible, because sending already
                // adds them locally.
                AddMessages(chatEvent.Senders, chatEvent.Messages, !IsVisible);
            };

            _onChatConnectEvent = (IMessageBusEvent e) =>
            {
                ClearChatMessages();
                // After a connect, the current channel is reloaded from scratch. Own messages are
                // kept only if the menu is hidden.
                LoadChatMessages(!IsVisible);
            };

            // This handler is empty, but it is kept so subscribe and unsubscribe stay symmetric.
            _onChatDisconnectEvent = delegate (IMessageBusEvent e)
            {
            };

            _messageBus.Subscribe<ChatMessageReceivedEvent>(_onMessageRecieveEvent);
            _messageBus.Subscribe<ChatConnectEvent>(_onChatConnectEvent);
            _messageBus.Subscribe<ChatDisconnectEvent>(_onChatDisconnectEvent);
        }

        private void OnDestroy()
        {
            UnsubscribeToEvents();
        }

        public void UnsubscribeToEvents()
        {
            _messageBus.UnSubscribe<ChatMessageReceivedEvent>(_onMessageRecieveEvent);
            _messageBus.UnSubscribe<ChatConnectEvent>(_onChatConnectEvent);
            _messageBus.UnSubscribe<ChatDisconnectEvent>(_onChatDisconnectEvent);

            // Clearing the fields drops the handlers once they are detached.
            _onMessageRecieveEvent = null;
            _onChatConnectEvent = null;
            _onChatDisconnectEvent = null;
        }

        public void OnGeneralTabSelected()
        {
            // A lost tab reference is reported to analytics instead of throwing. The mode still
            // switches.
            if (_tabGeneral == null) {
                _analyticsProvider.SendEvent(new ErrorEvent("TabGeneral null reference", ErrorEvent.ESeverity.Error, "Tab General inside chat menu has lost it's reference"));
            } else {
                _tabGeneral.Select();    
            }
            
            if (_tabFaction == null) {
                _analyticsProvider.SendEvent(new ErrorEvent("TabFaction null reference", ErrorEvent.ESeverity.Error, "Tab Faction inside chat menu has lost it's reference"));
            } else {
                _tabFaction.Deselect();    
            }
            
            ChangeChatMenuMode(EChatMenuMode.REGION);
        }

        public void OnFactionTabSelected()
        {
            // Users who are not clan members cannot switch to the faction tab.
            if (_clanSystem.IsMember())
            {
                if (_tabGeneral != null) _tabGeneral.Deselect();
                if (_tabFaction != null) _tabFaction.Select();
                ChangeChatMenuMode(EChatMenuMode.FACTION);
            }
        }

        private void ClearChatMessages()
        {
            _chatMessagesController.FreeAll();
        }

        private void LoadChatMessages(bool forceLoadOwnMessages = false)
        {
            // The old list is dropped; callers free the views first with ClearChatMessages.
            _chatMessageViews = new List<ChatMessageView>();
            List<ChatMessagePair> messages = _chatController.GetChannelMessages(GetChannelForMode(ChatMenuMode));
            if (messages.Count > 0)
            {
                // Walks the channel list from last to first, so the last entry is added first.
                for (int i = messages.Count - 1; i > -1 ; i--)
                {
                    if (messages[i].SenderId == _userController.GetNick() && !forceLoadOwnMessages)
                    {
                        Debug.Log("#CHAT# Ignoring message " + messages[i].Message + " as it is from the user.");
                        continue;
                    }
                    ChatMessage message = messages[i].Message as ChatMessage;
                    AddMessage(message);
                }
            }
            // This is set even when the channel is empty, so ShowMenu will not force another load.
            _hasLoadedMessages = true;
        }

        private void AddMessages(string[] senders, IChatMessage[] messages, bool forceLoadOwnMessages = false)
        {
            if (messages.Length < 0 || senders.Length < 0) {
                return;
            }

            for (int i = 0; i < senders.Length; i++)
            {
                if (messages[i].SenderId == _userController.GetNick() && !forceLoadOwnMessages)
                {
                    Debug.Log("#CHAT# Ignoring message " + messages[i].MessageText + " as it is from the user.");
                    continue;
                }
                ChatMessage message = messages[i] as ChatMessage;
                AddMessage(message, true);
            }
        }

        private void AddMessage(ChatMessage message, bool refreshChat = false)
        { 
            
            RefreshTimeStamps();
            
            string nickName = _userController.GetNick();
            ChatMessageView chatMessageView;
            // The view template is chosen by sender: "own" for the current nick, "other" for
            // everyone else.
            if (nickName == message.SenderId)
            {
                chatMessageView = _chatMessagesController.Show("own", message) as ChatMessageView;
            } else {
                chatMessageView = _chatMessagesController.Show("other", message) as ChatMessageView;
            }

            chatMessageView.transform.SetParent(messagesParent.transform);
            if (refreshChat)
            {
                // Rebuilds the layout immediately so a newly added message is placed right away.
                LayoutRebuilder.ForceRebuildLayoutImmediate(messagesParent.rectTransform());
            }
            
            _chatMessageViews.Add(chatMessageView);
            
            // With a limit of 10 and 12 views, delta is 2, so the two oldest views are freed.
            int delta = _chatMessageViews.Count - chatMessagesLimit;
            if (delta <= 0)
            {
                return;
            }
            
            List<ChatMessageView> excessiveMessages = new List<ChatMessageView>(delta);
            // Views are collected first and removed afterwards, so the indices stay valid during
            // this loop.
            for (int i = 0; i < delta; i++)
            {
                excessiveMessages.Add(_chatMessageViews[i]);
                _chatMessagesController.FreeView(_chatMessageViews[i]);
            }

            for (int i = 0; i < excessiveMessages.Count; i++)
            {
                _chatMessageViews.Remove(excessiveMessages[i]);
            }
        }

        private void RefreshTimeStamps()
        {
            for (int i = 0; i < _chatMessageViews.Count; i++)
            {
                _chatMessageViews[i].UpdateTimeStamp();
            }
        }

        private IEnumerator RefreshLayout()
        {
            // Toggling the layout group across two frames, then rebuilding, makes the layout
            // recalculate for the shown content.
            messagesParent.enabled = false;
            yield return new WaitForEndOfFrame();
            messagesParent.enabled = true;
            yield return new WaitForEndOfFrame();
            LayoutRebuilder.ForceRebuildLayoutImmediate(messagesParent.rectTransform());
            yield break;
        }

        public void ChangeChatMenuMode(EChatMenuMode mode)
        {
            // Every mode change reloads the chosen channel, including the user's own messages.
            ChatMenuMode = mode;
            ClearChatMessages();
            LoadChatMessages(true);
        }

        public string GetChannelForMode(EChatMenuMode mode)
        {
            switch (mode)
            {
                case EChatMenuMode.REGION:
                    return _chatController.chatRegion;
                case EChatMenuMode.FACTION:
                    // The faction channel name is the clan suffix followed by the user's clanId.
                    return _chatSettings.ClanChannelSuffix + _userController.View.Model.clanId;
                default:
                    // An unknown mode maps to an empty channel name.
                    return string.Empty;
            }
        }

        public void OnCloseButtonClicked()
        {
            Hide(false);
        }

        public void OnInputEditionFinished(string finalText)
        {
            if (string.IsNullOrEmpty(finalText))
                return;

            // An edit that ends while the EventSystem is already changing selection is ignored, so
            // nothing is published.
            if (EventSystem.current.alreadySelecting)
                return;
            _chatController.PublishMessage(finalText, GetChannelForMode(ChatMenuMode));

            // The message is published, then a local copy is added at once. Incoming echoes of own
            // messages are skipped while the menu is visible.
            ChatInput.text = string.Empty;
            IChatMessage message = _chatMessageFactory.Create();

            message.SenderId = _userController.GetNick();
            message.MessageText = finalText;
            message.Elo = _userController.GetElo();
            message.Level = _user.Level;
            if (_clanSystem.IsMember())
            {
                message.ClanId = _userController.View.Model.clanName;
            }
            else
            {
                message.ClanId = string.Empty;
            }
            message.TimeStamp = _serverTime.GetServerTimestamp();

            AddMessage(message as ChatMessage, true);
        }

    }

}
