// Stand-in for UnityEngine.UI.ScrollRect (Unity UI, not rebuilt): keeps its content and scroll position (0..1);
// a change of position raises onValueChanged. Nothing is laid out or dragged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private RectTransform _content;
        private RectTransform _viewport;
        private bool _horizontal = true;
        private bool _vertical = true;
        private ScrollRectEvent _onValueChanged = new ScrollRectEvent();
        [NonSerialized] private Vector2 _normalizedPosition = new Vector2(0f, 1f);
        [NonSerialized] private Vector2 _velocity;

        public RectTransform content
        {
            get => _content;
            set => _content = value;
        }

        public RectTransform viewport
        {
            get => _viewport;
            set => _viewport = value;
        }

        public bool horizontal
        {
            get => _horizontal;
            set => _horizontal = value;
        }

        public bool vertical
        {
            get => _vertical;
            set => _vertical = value;
        }

        public ScrollRectEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public Vector2 velocity
        {
            get => _velocity;
            set => _velocity = value;
        }

        public Vector2 normalizedPosition
        {
            get => _normalizedPosition;
            set
            {
                var clamped = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (clamped.Equals(_normalizedPosition))
                    return;
                _normalizedPosition = clamped;
                _onValueChanged.Invoke(clamped);
            }
        }

        public float horizontalNormalizedPosition
        {
            get => _normalizedPosition.x;
            set => normalizedPosition = new Vector2(value, _normalizedPosition.y);
        }

        public float verticalNormalizedPosition
        {
            get => _normalizedPosition.y;
            set => normalizedPosition = new Vector2(_normalizedPosition.x, value);
        }

        public void StopMovement() => _velocity = Vector2.zero;
    }
}
