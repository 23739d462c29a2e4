// Stand-in for TMPro.TMP_InputField (TextMesh Pro, not rebuilt): there is no keyboard, so the caller sets text. A
// change of text raises onValueChanged; characterLimit (0 = none) cuts longer text; DeactivateInputField after
// ActivateInputField ends the edit and raises onEndEdit, as losing focus does in Unity.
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

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SelectionEvent : UnityEvent<string>
        {
        }

        private string _text = "";
        private int _characterLimit;
        private bool _readOnly;
        private TMP_Text _textComponent;
        private Graphic _placeholder;
        private SubmitEvent _onEndEdit = new SubmitEvent();
        private SubmitEvent _onSubmit = new SubmitEvent();
        private OnChangeEvent _onValueChanged = new OnChangeEvent();
        private SelectionEvent _onSelect = new SelectionEvent();
        private SelectionEvent _onDeselect = new SelectionEvent();
        [NonSerialized] private bool _isFocused;

        public string text
        {
            get => _text;
            set => SetText(value, true);
        }

        public int characterLimit
        {
            get => _characterLimit;
            set
            {
                _characterLimit = Math.Max(0, value);
                SetText(_text, false);
            }
        }

        public bool readOnly
        {
            get => _readOnly;
            set => _readOnly = value;
        }

        public TMP_Text textComponent
        {
            get => _textComponent;
            set => _textComponent = value;
        }

        public Graphic placeholder
        {
            get => _placeholder;
            set => _placeholder = value;
        }

        public bool isFocused => _isFocused;

        public SubmitEvent onEndEdit
        {
            get => _onEndEdit;
            set => _onEndEdit = value;
        }

        public SubmitEvent onSubmit
        {
            get => _onSubmit;
            set => _onSubmit = value;
        }

        public OnChangeEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public SelectionEvent onSelect
        {
            get => _onSelect;
            set => _onSelect = value;
        }

        public SelectionEvent onDeselect
        {
            get => _onDeselect;
            set => _onDeselect = value;
        }

        public void SetTextWithoutNotify(string input) => SetText(input, false);

        public void ActivateInputField()
        {
            if (_isFocused || !IsActive() || !IsInteractable())
                return;
            _isFocused = true;
            _onSelect.Invoke(_text);
        }

        public void DeactivateInputField(bool preserveSelection = false)
        {
            if (!_isFocused)
                return;
            _isFocused = false;
            _onEndEdit.Invoke(_text);
            _onDeselect.Invoke(_text);
        }

        protected override void OnDisable()
        {
            _isFocused = false;
            base.OnDisable();
        }

        private void SetText(string value, bool sendCallback)
        {
            value = value ?? "";
            if (_characterLimit > 0 && value.Length > _characterLimit)
                value = value.Substring(0, _characterLimit);
            if (_text == value)
                return;
            _text = value;
            if (_textComponent != null)
                _textComponent.text = value;
            if (sendCallback)
                _onValueChanged.Invoke(value);
        }
    }
}
