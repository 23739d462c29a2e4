/*
 * Menu flows run against the booted game. Each test starts through Start, which shows the main
 * menu and can register a priced store product for the welcome sale. Menus are opened by clicking
 * named child buttons, with one frame played after each click. Server calls are answered by
 * GameServer; tests read its Received list and steer its answers through paid, Replies and
 * RefuseNext. Results are read back from UserController, the warehouses and the texts on screen,
 * and most tests end by asserting that the log holds no exception or error.
 */
using System.Linq;
using Server;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using Zaltanix.Core.Game.Server.Calls.IncrementalSales;
using Zaltanix.Frameworks.CombatLog.Systems;
using Zaltanix.Game;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Calls.BattleService.Calls;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.UI.Animations;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Menus.Arenas;
using Zaltanix.Zombies.UI.Menus.Offer;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.UI.Widgets.Buttons;
using Zaltanix.Zombies.Views.Arenas;
using zaltanix.core.game.chat.events;
using zaltanix.core.model.chat;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.gachas;
using zaltanix.inapp;
using zaltanix.ui;
using Zenject;
using CoreCharacter = zaltanix.core.model.character.Character;

namespace Zombies.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Set by Start, which every test calls first.
        /// </summary>
        private DiContainer _container;
        private UserController _user;
        private MainMenu _main;

        // Starts the game, which shows the main menu, the HUD of the base camp.
        private void Start(bool storeKnowsTheSale = true)
        {
            _container = Game.Start();
            _user = _container.Resolve<UserController>();
            // The main menu is up after startup; GetMenuNow returns it by name.
            _main = Menu<MainMenu>("UI_MainMenu");
            // The store gets a priced starter_pack product and the main buttons refresh, which the
            // welcome sale needs in order to be offered; ExpiredSaleIsNotOffered skips this.
            if (storeKnowsTheSale)
            {
                ProjectContext.Instance.Container.Resolve<INativeInAppSystem>().nativeInApps["starter_pack"] =
                    new NativeInApp("starter_pack", "Starter pack", "", "0,99 €", "€", "EUR", 0.99f);
                _main.UpdateButtonsRelevantInfo();
            }
            Game.Frames(1);
        }

        private T Menu<T>(string name) where T : Menu => _container.Resolve<MenuProvider>().GetMenuNow<T>(name);

        private static void Press(Component owner, string button)
        {
            // Find looks up a direct child by name, so a wrong name fails with a null reference;
            // the frame after the click lets the menus react.
            owner.transform.Find(button).GetComponent<Button>().onClick.Invoke();
            Game.Frames(1);
        }

        /// <summary>
        /// Inactive texts count too, because of the true argument, and the text must match in full.
        /// </summary>
        private static bool Shows(Component owner, string text) => owner.GetComponentsInChildren<TextMeshProUGUI>(true).Any(t => t.text == text);

        private ConfirmationPopup Popup => Menu<ConfirmationPopup>("UI_ConfirmationPopup");

        [Fact]
        public void MainMenuOpensASectionAndGoesBackToTheBase()
        {
            Start();
            Assert.True(_main.IsVisible && _main.rightArea.isVisible && Menu<BaseCampMenu>("UI_BaseCampMenu").IsVisible);

            // Opening a section hides the main menu's right area but keeps the main menu up;
            // closing the section restores both.
            Press(_main, "BuildButton");
            Assert.True(Menu<BuildMenu>("UI_BuildMenu").IsVisible);
            Assert.False(_main.rightArea.isVisible);

            Press(Menu<BuildMenu>("UI_BuildMenu"), "CloseButton");
            Assert.False(Menu<BuildMenu>("UI_BuildMenu").IsVisible);
            Assert.True(_main.IsVisible && _main.rightArea.isVisible && Menu<BaseCampMenu>("UI_BaseCampMenu").IsVisible);

            // Unlike the build menu, the shop hides the whole main menu.
            Press(_main, "ShopButton");
            Assert.True(Menu<ShopMenu>("UI_ShopMenu").IsVisible);
            Assert.False(_main.IsVisible);
            Game.NoErrors();
        }

        [Fact]
        public void WelcomeSaleIsShownAndTheShopSaleIsBoughtThroughTheServer()
        {
            Start();
            // Setting paid lets purchases go through; without it the server answers 402, as the
            // last test shows.
            GameServer.paid = true;
            var welcome = _main.GetComponentInChildren<WelcomeSaleButton>(true);
            Assert.True(welcome.gameObject.activeSelf);
            Assert.Equal("welcome", ((Sale)welcome.Model).Id);

            Press(_main, "ShopButton");
            var sale = Menu<ShopMenu>("UI_ShopMenu").saleButton;
            Assert.True(sale.gameObject.activeSelf);
            // The sale shows both prices, x3 and two resource amounts, with the third resource
            // slot hidden.
            Assert.True(Shows(sale, "$ 0,99") && Shows(sale, "$ 14,99") && Shows(sale, "x3"));
            Assert.True(Shows(sale, "500") && Shows(sale, "1.000") && !sale.transform.Find("Resource3").gameObject.activeSelf);

            sale.GetComponent<Button>().onClick.Invoke();
            // The loading popup covers the wait for the server.
            Assert.True(Menu<LoadingPopup>("UI_LoadingPopup").IsVisible);
            Game.Frames(5);

            // Once the call for the welcome sale returns, gems go from 50 to 550, and the bought
            // sale's button and the loading popup are hidden.
            Assert.Equal("welcome", GameServer.Received.OfType<CallPurchaseSale>().Single().saleId);
            Assert.Equal(550, _user.GetResourceAmount("gems"));
            Assert.False(sale.gameObject.activeSelf);
            Assert.False(Menu<LoadingPopup>("UI_LoadingPopup").IsVisible);
            Game.NoErrors();
        }

        [Fact]
        public void FeaturedOfferShowsItsCharacterCountsDownAndCloses()
        {
            Start();

            // The welcome button opens the featured offer and hides the main menu.
            _main.GetComponentInChildren<WelcomeSaleButton>(true).GetComponent<Button>().onClick.Invoke();
            var offer = Menu<NewOfferMenu>("UI_NewOfferMenu");
            Assert.True(offer.IsVisible);
            Assert.False(_main.IsVisible);
            Assert.True(Shows(offer, "$ 5") && Shows(offer, "x3") && Shows(offer, "+500") && Shows(offer, "+1.000"));
            Assert.True(offer.transform.Find("fillMaterial").gameObject.activeSelf);
            Assert.Equal(Color.yellow, offer.transform.Find("_title").GetComponent<Image>().color);
            // After 1.5 s the stock label reads 10, and a countdown in days and hours is shown.
            Game.Frames(15);
            Assert.Equal("10", offer.transform.Find("_availableStockLabel").GetComponent<TextMeshProUGUI>().text);
            Assert.Contains(offer.GetComponentsInChildren<TextMeshProUGUI>(true), t => t.text.Contains("d ") && t.text.EndsWith("h"));

            Press(offer, "CloseButton");
            Assert.False(offer.IsVisible);
            Assert.True(_main.IsVisible);
            Game.NoErrors();
        }

        [Fact]
        public void ChatSendsReceivesAndKeepsOnlyItsLimitOfMessages()
        {
            Start();
            var chat = Menu<ChatMenu>("UI_ChatMenu");
            // Without a nickname the chat does not open; the nickname popup comes first, and
            // accepting a valid name opens the chat a few frames later.
            Press(_main, "ChatButton");
            Assert.False(chat.IsVisible);
            Menu<NicknameMenu>("UI_Nickname_Popup").inputField.text = "Alice";
            Press(Menu<NicknameMenu>("UI_Nickname_Popup"), "AcceptButton");
            Game.Frames(3);
            Assert.True(chat.IsVisible);
            Assert.False(_main.IsVisible);

            // Setting the text and then deactivating the field sends it; the own message shows the
            // accepted nickname.
            chat.ChatInput.text = "hello";
            chat.ChatInput.ActivateInputField();
            chat.ChatInput.DeactivateInputField();
            var own = chat.messagesParent.GetComponentsInChildren<ChatMessageView>().Single();
            Assert.Equal(("Alice", "hello"), (own.userNameLabel.text, own.messageLabel.text));
            var bus = _container.Resolve<IMessageBus>();
            // 25 incoming messages, each 90 s old.
            for (int i = 0; i < 25; i++)
            {
                IChatMessage message = new Zaltanix.Zombies.Model.Chat.ChatMessage { SenderId = "Bob#" + i, MessageText = "hi " + i, ClanId = "", Elo = 1000, TimeStamp = GameServer.Time - 90 };
                bus.Notify(new ChatMessageReceivedEvent(new[] { message.SenderId }, new[] { message }));
            }

            // Only 20 of the 26 messages stay, the newest last. The sender's # suffix is not
            // shown, and 90 s reads as 1m ago.
            var views = chat.messagesParent.GetComponentsInChildren<ChatMessageView>();
            Assert.Equal(20, views.Length);
            Assert.Equal("hi 24", views.Last().messageLabel.text);
            Assert.Equal("Bob", views.Last().userNameLabel.text);
            Assert.Equal("1m ago", views.Last().timestampLabel.label.text);
            Assert.Equal(string.Empty, chat.ChatInput.text);

            Press(chat, "CloseButton");
            Assert.True(_main.IsVisible);
            Game.NoErrors();
        }

        [Fact]
        public void NicknameOfFourToTwelveCharactersIsSentElseTheErrorShows()
        {
            Start();

            Press(_main, "ClanButton");
            var nickname = Menu<NicknameMenu>("UI_Nickname_Popup");
            Assert.True(nickname.IsVisible);
            // 3 and 13 characters fall outside 4 to 12; each shows the error, and no nick call is
            // sent.
            foreach (string wrong in new[] { "Bob", "ThirteenChars" })
            {
                nickname.inputField.text = wrong;
                Press(nickname, "AcceptButton");
                Assert.True(nickname.errorLabel.gameObject.activeSelf);
            }

            Game.Frames(2);
            Assert.Empty(GameServer.Received.OfType<CallUpdateNick>());

            // Five characters pass. The nick the server receives, with a # suffix, becomes the
            // user's.
            nickname.inputField.text = "Bobby";
            Press(nickname, "AcceptButton");
            Game.Frames(3);
            Assert.Equal(GameServer.Received.OfType<CallUpdateNick>().Single().nick, _user.GetNick());
            Assert.StartsWith("Bobby#", _user.GetNick());
            // Accepting the nick also adds the user to actives once, closes the popup with its
            // error hidden, and opens the factions menu the clan button asked for.
            Assert.Single(GameServer.Received.OfType<CallAddToActives>());
            Assert.False(nickname.IsVisible || nickname.errorLabel.gameObject.activeSelf);
            Assert.True(Menu<FactionsMenu>("UI_Factions").IsVisible);
            Game.NoErrors();
        }

        [Fact]
        public void ArenasListEveryArenaAndFocusTheHighestReached()
        {
            Start();

            // Arenas are listed in order with only arena_3 locked, and the main camera is off
            // while the menu is open.
            Press(_main, "ArenaButton");
            var arenas = Menu<ArenasMenu>("UI_ArenasMenu");
            var views = arenas.scrollRect.content.GetComponentsInChildren<ArenaUIView>();
            Assert.True(arenas.IsVisible);
            Assert.Equal(new[] { "arena_1", "arena_2", "arena_3" }, views.Select(v => v.Model.id));
            Assert.Equal(new[] { false, false, true }, views.Select(v => v.lockedMark.activeSelf));
            Assert.False(_container.ResolveId<Zaltanix.Zombies.Utils.CameraBoxedZoom>("mainCamera").Camera.enabled);

            // The same button closes the menu and turns the camera back on.
            Press(_main, "ArenaButton");
            Assert.False(arenas.IsVisible);
            Assert.True(_container.ResolveId<Zaltanix.Zombies.Utils.CameraBoxedZoom>("mainCamera").Camera.enabled);
            Game.NoErrors();
        }

        [Fact]
        public void FactionIsCreatedUnlessTheServerRefusesIt()
        {
            Start();
            // A nick is set first, so the clan button opens the factions menu rather than the
            // nickname popup.
            _user.Model.nick = "Alice#1234";

            Press(_main, "ClanButton");
            Press(Menu<FactionsMenu>("UI_Factions"), "CreateButton");
            var create = Menu<CreateFactionMenu>("UI_CreateFactionMenu");
            Assert.True(create.IsVisible);
            Assert.Equal(3, create.GetComponentsInChildren<ColorToggleWidget>().Length);

            create.transform.Find("_nameInputText").GetComponent<TMP_InputField>().text = "Zeds";
            // RefuseNext makes the next call answer 500, so the first create ends in the error
            // popup and the retry succeeds.
            Server.GameServer.RefuseNext(500);
            Press(create, "CreateButton");
            Game.Frames(2);
            Assert.True(Popup.IsVisible);
            Press(Popup, "AcceptButton");

            Press(create, "CreateButton");
            Game.Frames(2);
            // The name and the shield colour are stored on the user model, and the create menu
            // gives way to the own-faction menu.
            Assert.Equal("Zeds", _user.Model.clanName);
            Assert.Equal("#FF0000FF", ((Zaltanix.Zombies.UserModel)_user.Model).clanVisuals["ColorShield"]);
            Assert.False(create.IsVisible);
            Assert.True(Menu<OwnFactionMenu>("UI_OwnFactionMenu").IsVisible);
            Game.NoErrors();
        }

        [Fact]
        public void CombatLogListsEachTabAndMarksDefensesViewed()
        {
            Start();
            // The cast reaches the entries list, to which entries are added directly.
            var log = (CombatLogSystem)_container.Resolve<ICombatLogSystem>();
            log.entries.Add(new CombatLogEntry { id = "d1", type = ETypeFilter.Defense, rival = "Raider", time = 1 });
            log.entries.Add(new CombatLogEntry { id = "a1", type = ETypeFilter.Attack, rival = "Target", victory = true, time = 2 });
            // An unviewed defense entry sets the defense-log flag.
            Assert.True(_main.IsDefenseLogFilled());

            // Opening the log shows only the defense entries and marks them viewed, which clears
            // the flag.
            Press(_main, "BattleLogButton");
            var menu = Menu<CombatLogMenu>("UI_CombatLogMenu");
            Assert.Equal(new[] { "Raider" }, menu.GetComponentsInChildren<Zaltanix.Zombies.Views.CombatLog.CombatLogEntryView>().Select(v => v.Model.rival));
            Assert.False(_main.IsDefenseLogFilled());

            Press(menu, "AttackTab");
            Assert.Equal(new[] { "Target" }, menu.GetComponentsInChildren<Zaltanix.Zombies.Views.CombatLog.CombatLogEntryView>().Select(v => v.Model.rival));

            Press(menu, "CloseButton");
            Assert.False(menu.IsVisible);
            Assert.True(_main.IsVisible);
            Game.NoErrors();
        }

        [Fact]
        public void ConfirmationPopupCallsBackTheButtonPressed()
        {
            Start();
            int accepted = 0, cancelled = 0;
            var popup = Popup;
            popup.Initialize();
            popup.SetDescription("Sure?");
            popup.SetAcceptCallback(() => accepted++);
            popup.SetCancelCallback(() => cancelled++);
            // The cancel button is shown only once enabled.
            popup.EnableCancelButton();
            popup.Show();

            // Cancel hides the popup; the accept callback is set again before the second Show.
            Press(popup, "CancelButton");
            Assert.False(popup.IsVisible);
            popup.SetAcceptCallback(() => accepted++);
            popup.Show();
            Press(popup, "AcceptButton");

            // Each press ran only its own callback, once, and the description is still shown.
            Assert.Equal(1, accepted);
            Assert.Equal(1, cancelled);
            Assert.True(Shows(popup, "Sure?"));
        }

        [Fact]
        public void ForceUpdateOpensTheStorePage()
        {
            Start();
            var menu = Object.FindObjectOfType<ForceUpdateMenu>();

            menu.Show();
            // Pressing Update keeps the menu visible and logs the store page opened through
            // Application.OpenURL.
            Press(menu, "UpdateButton");

            Assert.True(menu.uiElement.isVisible);
            Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=com.zaltanix.zombies", Game.Log);
        }

        [Fact]
        public void GachaPrizeOfANewCharacterIsStoredAndRevealed()
        {
            Start();
            GameServer.paid = true;
            // The new character's data goes into the local player's model before the purchase.
            var player = _container.ResolveId<GameDynamicModel>("localplayer");
            player.characters["grunt-2"] = new zaltanix.core.model.character.CharacterDynamicModel { id = "grunt-2", templateId = "grunt" };
            // The reply fills the purchase answer with a single character prize of 5 fragments
            // that created grunt-2.
            GameServer.Replies["CallPurchaseSale"] = call => ((CallPurchaseSale)call).prizes = new[]
            {
                new GachaPrizesModel { Type = GachaType.CHARACTER, json = "fragment_grunt", value = 5, characters_created = new[] { "grunt-2" } }
            };
            // Replies is static, so the hook is removed in finally even if the purchase throws,
            // which keeps it out of later tests.
            try
            {
                Press(_main, "ShopButton");
                Menu<ShopMenu>("UI_ShopMenu").saleButton.GetComponent<Button>().onClick.Invoke();
                Game.Frames(5);
            }
            finally
            {
                GameServer.Replies.Remove("CallPurchaseSale");
            }

            // The created character is in the warehouse with the grunt template and in the base
            // camp.
            var stored = _container.Resolve<IWarehouse<CoreCharacter>>().Find("grunt-2") as Character;
            Assert.Equal("grunt", stored.Template.id);
            Assert.Contains(stored, _container.Resolve<Zaltanix.Zombies.Model.BaseCamps.BaseCamp>().Characters);
            var gacha = Menu<GachaPrizeMenu>("UI_GachaPrizeMenu");
            Assert.True(gacha.IsVisible);
            Assert.Equal(GachaPrizeMenu.EPack.Pack5, gacha.Pack);

            // After the reveal plays, the character widget shows x5, and a mouse press closes the
            // menu and logs the end of the prizes.
            Game.Frames(15);
            Assert.True(gacha.characterPrizeWidget.IsVisible);
            Assert.Equal("x5", gacha.characterPrizeWidget._quantityLabel.text);
            Input.PressMouseButton(0);
            Game.Frames(3);
            Assert.False(gacha.IsVisible);
            Assert.Contains("Finished showing all prizes", Game.Log);
            Game.NoErrors();
        }

        [Fact]
        public void ShopTapsAreSpentAtOnceAndSentToTheServerInOneBatch()
        {
            Start();
            Press(_main, "ShopButton");
            var item = Menu<ShopMenu>("UI_ShopMenu").GetComponentInChildren<ShopCharacterItem>();
            Assert.True(Shows(item, "5") && Shows(item, "10"));

            // Three quick taps.
            for (int i = 0; i < 3; i++)
                item.GetComponentInChildren<PriceButton>().button.onClick.Invoke();
            // Tokens are spent at each tap, down to 940, while nothing has been sent to the server
            // yet.
            Assert.Equal(940, _user.GetResourceAmount("tokens"));
            Assert.Empty(GameServer.Received.OfType<CallPurchaseIncrementalSale>());
            // After 8 frames the taps go out as a single call for 3 items, and the item shows its
            // new values, 2 and 40.
            Game.Frames(8);

            var call = GameServer.Received.OfType<CallPurchaseIncrementalSale>().Single();
            Assert.Equal(("grunt_fragments", 3), (call.incrementalSaleId, call.itemsBought));
            Assert.True(Shows(item, "2") && Shows(item, "40"));

            // Spending 930 of the 940 leaves 10; the next tap ends in the popup, and no second
            // call is made.
            _user.SpendResource("tokens", 930);
            item.GetComponentInChildren<PriceButton>().button.onClick.Invoke();
            Game.Frames(8);
            Assert.True(Popup.IsVisible);
            Assert.Single(GameServer.Received.OfType<CallPurchaseIncrementalSale>());
            Game.NoErrors();
        }

        [Fact]
        public void CharacterInfoUpgradesTheCharacterWithItsFragments()
        {
            Start();

            Press(_main, "SquadButton");
            var info = Menu<SquadMenu>("UI_SquadMenu").characterInfo;
            // The squad menu opens on grunt with 6 of 5 fragments, so Upgrade is shown and Get
            // more is hidden.
            Assert.Equal("grunt", info.Character.Template.id);
            Assert.True(info.transform.Find("UpgradeButton").gameObject.activeSelf);
            Assert.False(info.transform.Find("GetMoreButton").gameObject.activeSelf);
            Assert.True(Shows(info, "6/5"));

            // After the upgrade the character is at level 1, tokens are at 900, and Get more is
            // shown.
            info.GetComponentInChildren<PriceButton>().button.onClick.Invoke();
            Game.Frames(30);

            Assert.Equal(1, info.Character.Level);
            Assert.Equal(900, _user.GetResourceAmount("tokens"));
            Assert.True(Shows(info, "2"));
            Assert.True(info.transform.Find("GetMoreButton").gameObject.activeSelf);

            // More fragments than the last level takes: at the last level neither button is left.
            var player = _container.ResolveId<GameDynamicModel>("localplayer");
            // 20 fragments are added to the model; the menu is closed and reopened so that it
            // reads them.
            player.items.Values.Single(item => item.templateId == "fragment_grunt").quantity += 20;
            Press(Menu<SquadMenu>("UI_SquadMenu"), "CloseButton");
            Press(_main, "SquadButton");
            info.GetComponentInChildren<PriceButton>().button.onClick.Invoke();
            Game.Frames(30);
            Assert.Equal(2, info.Character.Level);
            Assert.False(info.transform.Find("UpgradeButton").gameObject.activeSelf);
            Assert.False(info.transform.Find("GetMoreButton").gameObject.activeSelf);

            // Closed while the level-up still plays.
            player.GetCharacter(info.Character.Id).level = 1;
            Press(Menu<SquadMenu>("UI_SquadMenu"), "CloseButton");
            Press(_main, "SquadButton");
            info.GetComponentInChildren<PriceButton>().button.onClick.Invoke();
            Game.Frames(8);
            Press(Menu<SquadMenu>("UI_SquadMenu"), "CloseButton");
            Game.Frames(30);
            Game.NoErrors();
        }

        [Fact]
        public void SquadBadgeCountsUpgradesAndTheWelcomeButtonSlidesOutAtExpiry()
        {
            Start();
            var badge = _main.GetComponentInChildren<Zaltanix.Zombies.UI.Widgets.Notifications.NotificationCounterWidget>(true);
            // The squad badge shows a count of 1.
            Assert.Equal("1", badge.counterLabel.text);
            Assert.True(badge.container.activeSelf);

            var welcome = _main.GetComponentInChildren<WelcomeSaleButton>(true);
            var slide = welcome.GetComponentInChildren<OutPositionAnimated>();
            // A second tick at the sale's end time expires it: the welcome button becomes
            // non-interactable and, 10 frames later, has slid to (0, -300, 0).
            _container.Resolve<IMessageBus>().Notify(new ServerTimeController.SecondElapsedEvent(((Sale)welcome.Model).EndTime));
            Game.Frames(10);

            Assert.False(welcome.GetComponent<Button>().interactable);
            Assert.Equal(new Vector3(0f, -300f, 0f), slide.transform.position);
        }

        [Fact]
        public void ExpiredSaleIsNotOffered()
        {
            // With no store product for the sale, the welcome button is hidden.
            Start(storeKnowsTheSale: false);
            Assert.False(_main.GetComponentInChildren<WelcomeSaleButton>(true).gameObject.activeSelf);

            // With the sale unregistered and an unpriced product, no valid sale is found and the
            // shop also hides its sale button.
            _container.Resolve<IWarehouse<ISale>>().Unregister("welcome");
            ProjectContext.Instance.Container.Resolve<INativeInAppSystem>().nativeInApps["starter_pack"] = new NativeInApp("starter_pack", "", "", "", "€", "EUR", 0.99f);
            var welcome = _main.GetComponentInChildren<WelcomeSaleButton>(true);
            Assert.Null(welcome.FindValidSale());
            Assert.False(welcome.HasOfferToShow());
            Press(_main, "ShopButton");
            Assert.False(Menu<ShopMenu>("UI_ShopMenu").saleButton.gameObject.activeSelf);
            // Show(true) still opens the offer menu with no sale behind it.
            Menu<NewOfferMenu>("UI_NewOfferMenu").Show(true);
            Assert.True(Menu<NewOfferMenu>("UI_NewOfferMenu").IsVisible);
        }

        [Fact]
        public void SaleRefusedByTheServerEndsInTheErrorPopupAndGrantsNothing()
        {
            Start();
            Press(_main, "ShopButton");

            // paid is not set here, so the server answers 402: the error popup shows, gems stay at
            // 50 and materials at 300, and the sale button can be pressed again.
            Menu<ShopMenu>("UI_ShopMenu").saleButton.GetComponent<Button>().onClick.Invoke();
            Game.Frames(5);

            Assert.Contains("#Server# CallPurchaseSale answered 402", Game.Log);
            Assert.True(Popup.IsVisible);
            Assert.True(Shows(Popup, "The purchase could not be completed."));
            Assert.Equal(50, _user.GetResourceAmount("gems"));
            Assert.Equal(300, _user.GetResourceAmount("materials"));
            Assert.True(Menu<ShopMenu>("UI_ShopMenu").saleButton.GetComponent<Button>().interactable);
        }
    }
}
