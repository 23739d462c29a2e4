// Stand-in for UnityEngine.UI.Button (Unity UI, not rebuilt): onClick is raised by a left click on an active,
// interactable button (or by the caller invoking onClick itself).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => _onClick;
    }
}
