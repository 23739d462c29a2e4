// Stand-in for UnityEngine.UI.Image (Unity UI, not rebuilt): keeps its sprite and fill; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        private Sprite _sprite;
        private Type _type;
        private float _fillAmount = 1f;
        private bool _preserveAspect;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }

        public Type type
        {
            get => _type;
            set => _type = value;
        }

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }

        public bool preserveAspect
        {
            get => _preserveAspect;
            set => _preserveAspect = value;
        }
    }
}
