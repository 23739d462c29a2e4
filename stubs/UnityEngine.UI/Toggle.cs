// Stand-in for UnityEngine.UI.Toggle (Unity UI, not rebuilt): setting isOn to a new value raises onValueChanged at
// once; in an active group, turning one on turns the others off, and the last one cannot be turned off unless the
// group allows it (Unity's rules).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;
        private ToggleGroup _group;
        private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public bool isOn
        {
            get => _isOn;
            set => Set(value, true);
        }

        public ToggleGroup group
        {
            get => _group;
            set => SetToggleGroup(value, true);
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!IsActive() || !IsInteractable())
                return;
            isOn = !isOn;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(_group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (_group != null)
                _group.UnregisterToggle(this);
            if (setMemberValue)
                _group = newGroup;
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (_isOn)
                    newGroup.NotifyToggleOn(this);
            }
        }

        private void Set(bool value, bool sendCallback)
        {
            if (_isOn == value)
                return;
            _isOn = value;
            if (_group != null && _group.isActiveAndEnabled && IsActive())
            {
                if (_isOn || (!_group.AnyTogglesOn() && !_group.allowSwitchOff))
                {
                    _isOn = true;
                    _group.NotifyToggleOn(this, sendCallback);
                }
            }

            if (sendCallback)
                _onValueChanged.Invoke(_isOn);
        }
    }
}
