// Stand-in for UnityEngine.UI.Graphic (Unity UI, not rebuilt): the colour and material of a UI element; nothing
// is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color _color = Color.white;
        private Material _material;
        private bool _raycastTarget = true;

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }

        public virtual Material material
        {
            get => _material;
            set => _material = value;
        }

        public virtual bool raycastTarget
        {
            get => _raycastTarget;
            set => _raycastTarget = value;
        }

        public RectTransform rectTransform => transform as RectTransform;

        public Canvas canvas => GetComponentInParent<Canvas>();

        public virtual void SetAllDirty()
        {
        }

        public virtual void SetNativeSize()
        {
        }
    }
}
