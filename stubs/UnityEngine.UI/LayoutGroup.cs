// Stand-in for UnityEngine.UI.LayoutGroup (Unity UI, not rebuilt): a switchable layout component; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        protected RectTransform rectTransform => transform as RectTransform;

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public virtual void SetLayoutHorizontal()
        {
        }

        public virtual void SetLayoutVertical()
        {
        }
    }
}
