// Stand-in for UnityEngine.UI.Selectable (Unity UI, not rebuilt): an interactable UI control and its colour tints;
// no visual transition is played.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool _interactable = true;

        public bool interactable
        {
            get => _interactable;
            set => _interactable = value;
        }

        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        /// <summary>
        /// Reads only this flag; in Unity it is also false when a parent CanvasGroup blocks
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable() => _interactable;
    }
}
