// Stand-in for UnityEngine.UI.ColorBlock (Unity UI, not rebuilt): the tints of a Selectable's states.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock : IEquatable<ColorBlock>
    {
        private Color _normalColor;
        private Color _highlightedColor;
        private Color _pressedColor;
        private Color _selectedColor;
        private Color _disabledColor;
        private float _colorMultiplier;
        private float _fadeDuration;

        public Color normalColor
        {
            get => _normalColor;
            set => _normalColor = value;
        }

        public Color highlightedColor
        {
            get => _highlightedColor;
            set => _highlightedColor = value;
        }

        public Color pressedColor
        {
            get => _pressedColor;
            set => _pressedColor = value;
        }

        public Color selectedColor
        {
            get => _selectedColor;
            set => _selectedColor = value;
        }

        public Color disabledColor
        {
            get => _disabledColor;
            set => _disabledColor = value;
        }

        public float colorMultiplier
        {
            get => _colorMultiplier;
            set => _colorMultiplier = value;
        }

        public float fadeDuration
        {
            get => _fadeDuration;
            set => _fadeDuration = value;
        }

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            _normalColor = new Color(1f, 1f, 1f, 1f),
            _highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            _pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f),
            _selectedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            _disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f),
            _colorMultiplier = 1f,
            _fadeDuration = 0.1f
        };

        public bool Equals(ColorBlock other) =>
            _normalColor == other._normalColor && _highlightedColor == other._highlightedColor && _pressedColor == other._pressedColor
            && _selectedColor == other._selectedColor && _disabledColor == other._disabledColor
            && _colorMultiplier == other._colorMultiplier && _fadeDuration == other._fadeDuration;

        public override bool Equals(object obj) => obj is ColorBlock other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(_normalColor, _highlightedColor, _pressedColor, _disabledColor, _colorMultiplier);

        public static bool operator ==(ColorBlock point1, ColorBlock point2) => point1.Equals(point2);

        public static bool operator !=(ColorBlock point1, ColorBlock point2) => !point1.Equals(point2);
    }
}
