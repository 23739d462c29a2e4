// Stand-in for UnityEngine.UI.Toggle (Unity UI, not rebuilt): setting isOn to a new value raises onValueChanged at
// once; in an active group, turning one on turns the others off, and the last one cannot be turned off (Unity's
// rules).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;
        private ToggleGroup _group;
        private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged => _onValueChanged;

        public bool isOn
        {
            get => _isOn;
            set => Set(value);
        }

        public ToggleGroup group
        {
            set => SetToggleGroup(value, true);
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

        private void Set(bool value)
        {
            if (_isOn == value)
                return;
            _isOn = value;
            if (_group != null && _group.isActiveAndEnabled && IsActive())
            {
                if (_isOn || !_group.AnyTogglesOn())
                {
                    _isOn = true;
                    _group.NotifyToggleOn(this);
                }
            }

            _onValueChanged.Invoke(_isOn);
        }
    }
}
