// Stand-in for UnityEngine.UI.CanvasScaler (Unity UI, not rebuilt): keeps its settings (reference resolution
// 1920x1080 unless set); nothing is scaled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2
        }

        private ScaleMode _uiScaleMode;
        private Vector2 _referenceResolution = new Vector2(1920f, 1080f);
        private float _matchWidthOrHeight;
        private float _scaleFactor = 1f;

        public ScaleMode uiScaleMode
        {
            get => _uiScaleMode;
            set => _uiScaleMode = value;
        }

        public Vector2 referenceResolution
        {
            get => _referenceResolution;
            set => _referenceResolution = value;
        }

        public float matchWidthOrHeight
        {
            get => _matchWidthOrHeight;
            set => _matchWidthOrHeight = value;
        }

        public float scaleFactor
        {
            get => _scaleFactor;
            set => _scaleFactor = value;
        }
    }
}
