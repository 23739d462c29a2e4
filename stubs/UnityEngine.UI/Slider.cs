// Stand-in for UnityEngine.UI.Slider (Unity UI, not rebuilt): a value clamped to 0..1.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float _value;

        public float value
        {
            get => _value;
            set => _value = Mathf.Clamp(value, 0f, 1f);
        }
    }
}
