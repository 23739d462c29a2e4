/*
 * Shows one chat message: the sender's name, a one-based level, a guild name, the text, an arena
 * icon picked from the sender's rating, and a relative timestamp. Show resolves the icon and arena
 * services from the container and then calls UpdateTimeStamp. UpdateTimeStamp can also be called
 * again later to refresh the age.
 */
using System;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Arena;
using Zaltanix.Zombies.Model.Chat;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Injection;
using Zaltanix.Zombies.Utils.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using zaltanix.coreserver.controllers;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ChatMessageView : View<ChatMessage> 
    {
        public Image arenaIcon; 
        public TextMeshProUGUI userNameLabel;
        public TextMeshProUGUI levelLabel;
        public TextMeshProUGUI guildNameLabel;
        public TextMeshProUGUI messageLabel;
        public FormattedLocalizedLabel timestampLabel;

        [Header("Localization")]
        public string keyForSeconds;
        public string keyForMinutes;
        public string keyForHours;

        [Inject]
        private ServerTimeController _serverTime;

        private ArenaController _arenaController;
        private IconManager _iconManager;


        public void UpdateTimeStamp()
        {
            var currentTimeStamp = _serverTime.GetServerTimestamp();
            var delta = currentTimeStamp - Model.TimeStamp;

            // Chooses the largest whole unit. For an integer delta of 7250, the key is for hours
            // with the value 2; for 150, it is minutes with 2; below 60, the raw seconds are used.
            if (delta / 3600 > 0)
            {
                timestampLabel.key = keyForHours;
                timestampLabel.Localize(delta / 3600);
            }
            else if (delta / 60 > 0)
            {
                timestampLabel.key = keyForMinutes;
                timestampLabel.Localize(delta / 60);
            }
            else
            {
                timestampLabel.key = keyForSeconds;
                timestampLabel.Localize(delta);
            }
        }

        protected override void Show(ChatMessage model)
        {
            _iconManager = InjectionSystem.Zenject.Resolve<IconManager>();
            _arenaController = InjectionSystem.Zenject.Resolve<ArenaController>();

            // The shown name is the part of SenderId before the first "#".
            var userName = model.SenderId.Substring(0, model.SenderId.IndexOf("#"));
            userNameLabel.text = userName;
            // The stored level is shown one higher, so 0 appears as "(1)".
            levelLabel.text = $"({model.Level+1})";
            var guildName = string.Empty;
            // Clan ids that start with "CLAN_zombies" are shown as an empty guild name.
            if (!model.ClanId.StartsWith("CLAN_zombies"))
            {
                guildName = model.ClanId;
            }

            guildNameLabel.text = guildName;
            messageLabel.text = model.MessageText;

            var icon = _arenaController.FindArenaIcon(model.Elo);
            this.arenaIcon.sprite = icon;

            UpdateTimeStamp();
        }
    }
}
