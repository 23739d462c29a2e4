// Stand-in for TMPro.TMP_InputField (TextMesh Pro, not rebuilt): there is no keyboard, so the caller sets text;
// characterLimit (0 = none) cuts longer text; DeactivateInputField after ActivateInputField ends the edit and raises
// onEndEdit, as losing focus does in Unity.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string _text = "";
        private int _characterLimit;
        private SubmitEvent _onEndEdit = new SubmitEvent();
        [NonSerialized] private bool _isFocused;

        public string text
        {
            get => _text;
            set => SetText(value);
        }

        public int characterLimit
        {
            set
            {
                _characterLimit = Math.Max(0, value);
                SetText(_text);
            }
        }

        public SubmitEvent onEndEdit => _onEndEdit;

        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable())
                return;
            _isFocused = true;
        }

        public void DeactivateInputField(bool preserveSelection = false)
        {
            if (!_isFocused)
                return;
            _isFocused = false;
            _onEndEdit.Invoke(_text);
        }

        protected override void OnDisable()
        {
            _isFocused = false;
            base.OnDisable();
        }

        private void SetText(string value)
        {
            value = value ?? "";
            _text = _characterLimit > 0 && value.Length > _characterLimit ? value.Substring(0, _characterLimit) : value;
        }
    }
}
