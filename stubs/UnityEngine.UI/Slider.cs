// Stand-in for UnityEngine.UI.Slider (Unity UI, not rebuilt): a value clamped to its range; a change raises
// onValueChanged at once.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _minValue;
        private float _maxValue = 1f;
        private bool _wholeNumbers;
        private float _value;
        private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public float minValue
        {
            get => _minValue;
            set
            {
                _minValue = value;
                Set(_value, true);
            }
        }

        public float maxValue
        {
            get => _maxValue;
            set
            {
                _maxValue = value;
                Set(_value, true);
            }
        }

        public bool wholeNumbers
        {
            get => _wholeNumbers;
            set
            {
                _wholeNumbers = value;
                Set(_value, true);
            }
        }

        public virtual float value
        {
            get => _value;
            set => Set(value, true);
        }

        public float normalizedValue
        {
            get => Mathf.Approximately(_minValue, _maxValue) ? 0f : Mathf.InverseLerp(_minValue, _maxValue, _value);
            set => this.value = Mathf.Lerp(_minValue, _maxValue, value);
        }

        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        protected virtual void Set(float input, bool sendCallback)
        {
            float newValue = Mathf.Clamp(input, Math.Min(_minValue, _maxValue), Math.Max(_minValue, _maxValue));
            if (_wholeNumbers)
                newValue = Mathf.Round(newValue);
            if (_value == newValue)
                return;
            _value = newValue;
            if (sendCallback)
                _onValueChanged.Invoke(newValue);
        }
    }
}
