// Stand-in for UnityEngine.UI.Selectable (Unity UI, not rebuilt): an interactable UI control with its colour tints;
// no visual transition is played.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool _interactable = true;
        private ColorBlock _colors = ColorBlock.defaultColorBlock;
        private Graphic _targetGraphic;

        public bool interactable
        {
            get => _interactable;
            set => _interactable = value;
        }

        public ColorBlock colors
        {
            get => _colors;
            set => _colors = value;
        }

        public Graphic targetGraphic
        {
            get => _targetGraphic;
            set => _targetGraphic = value;
        }

        public Image image
        {
            get => _targetGraphic as Image;
            set => _targetGraphic = value;
        }

        public virtual bool IsInteractable() => _interactable;

        public virtual void Select()
        {
            EventSystem system = EventSystem.current;
            if (system != null && !system.alreadySelecting)
                system.SetSelectedGameObject(gameObject);
        }
    }
}
