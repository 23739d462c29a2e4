// Stand-in for UnityEngine.UI.HorizontalOrVerticalLayoutGroup (Unity UI, not rebuilt): keeps its settings only.
namespace UnityEngine.UI
{
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        private float _spacing;
        private bool _childForceExpandWidth = true;
        private bool _childForceExpandHeight = true;
        private bool _childControlWidth = true;
        private bool _childControlHeight = true;

        public float spacing
        {
            get => _spacing;
            set => _spacing = value;
        }

        public bool childForceExpandWidth
        {
            get => _childForceExpandWidth;
            set => _childForceExpandWidth = value;
        }

        public bool childForceExpandHeight
        {
            get => _childForceExpandHeight;
            set => _childForceExpandHeight = value;
        }

        public bool childControlWidth
        {
            get => _childControlWidth;
            set => _childControlWidth = value;
        }

        public bool childControlHeight
        {
            get => _childControlHeight;
            set => _childControlHeight = value;
        }
    }
}
