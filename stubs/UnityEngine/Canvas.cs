// Stand-in for UnityEngine.Canvas (Unity engine, not rebuilt): a switchable UI root; nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        private int _sortingOrder;
        private bool _overrideSorting;
        private float _scaleFactor = 1f;
        private Camera _worldCamera;

        public int sortingOrder
        {
            get => _sortingOrder;
            set => _sortingOrder = value;
        }

        public bool overrideSorting
        {
            get => _overrideSorting;
            set => _overrideSorting = value;
        }

        public float scaleFactor
        {
            get => _scaleFactor;
            set => _scaleFactor = value;
        }

        public Camera worldCamera
        {
            get => _worldCamera;
            set => _worldCamera = value;
        }
    }
}
