// Stand-in for UnityEngine.UI.ScrollRect (Unity UI, not rebuilt): keeps its content; nothing is laid out, scrolled
// or dragged.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        private RectTransform _content;

        public RectTransform content
        {
            get => _content;
            set => _content = value;
        }
    }
}
