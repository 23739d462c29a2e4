/*
 * Groups shop entries under a localized title, with an optional countdown footer that hides the
 * group when its end time is reached. SetTimer has to come before InitializeWidget, because only
 * then does initialization subscribe to the server's per-second event. CleanWidget undoes that
 * subscription, hides the footer and clears the timer flag.
 */
using TMPro;
using UnityEngine;
using zaltanix.coreserver.controllers;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Utils;
using Zenject;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class ShopGroup : Widget
    {
        [SerializeField] private RectTransform _content;
        [SerializeField] private LocalizedLabel _nameLabel;
        [SerializeField] private RectTransform _header;
        [SerializeField] private RectTransform _transform;
        [SerializeField] private GameObject _footer;
        [SerializeField] private TextMeshProUGUI _timeLeft;

        [Inject] private IMessageBus _messageBus;
        [Inject] private ServerTimeController _serverTimeController;

        /// <summary>
        /// Server timestamp at which the group's offer ends, set by SetTimer.
        /// </summary>
        private int _endTime;
        private bool _needTimer;

        protected override void InitializeWidget()
        {
            if (_needTimer)
                _messageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
        }

        protected override void CleanWidget()
        {
            if (_needTimer)
            {
                _footer.SetActive(false);
                _messageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
                _needTimer = false;
            }
        }

        protected void RefreshTime()
        {
            // Remaining seconds are the end time minus the current server timestamp, formatted for
            // display.
            _timeLeft.text = (_endTime - _serverTimeController.GetServerTimestamp()).ToReadableTime();
        }

        protected void OnSecondElapsed(IMessageBusEvent eventData)
        {
            RefreshTime();

            var timeData = eventData as ServerTimeController.SecondElapsedEvent;

            // Once the event's time reaches the end time, the whole group is hidden.
            if (timeData.Time >= _endTime)
            {
                gameObject.SetActive(false);
            }
        }

        public void SetTitle(string key, LocalizationSystem.ECategory category, Color color)
        {
            _nameLabel.key = key;
            _nameLabel.category = category;
            _nameLabel.Color = color;
            _nameLabel.Localize();
        }

        public void SetTimer(int endTime)
        {
            _needTimer = true;
            _footer.SetActive(true);
            _endTime = endTime;
            RefreshTime();
        }

        public void AddGameObject(Transform gameObjectTransform)
        {
            // SetParent keeps the world transform by default, so the scale is reset to one to undo
            // any scaling from the new parent.
            gameObjectTransform.SetParent(_content);
            gameObjectTransform.localScale = Vector3.one;
        }

        /// <summary>
        /// Waits until the end of the frame so layout has sized the content and the header, then
        /// widens the group to the larger of the two widths while keeping its height.
        /// </summary>
        private System.Collections.IEnumerator UpdateSize()
        {
            yield return new WaitForEndOfFrame();
            
            _transform.sizeDelta = new Vector2(Mathf.Max(_content.sizeDelta.x, _header.sizeDelta.x), _transform.sizeDelta.y);
        }
    }
}
