// Stand-in for UnityEngine.UI.Graphic (Unity UI, not rebuilt): the colour and material of a UI element; nothing is
// drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color _color = Color.white;

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }

        /// <summary>
        /// Unset, this gives null; Unity's Graphic gives its default material instead.
        /// </summary>
        public Material material { get; set; }
    }
}
