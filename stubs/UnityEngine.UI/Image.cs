// Stand-in for UnityEngine.UI.Image (Unity UI, not rebuilt): nothing is drawn; its sprite and fill are kept.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        /// <summary>
        /// Any value is kept as set; Unity's Image clamps fillAmount to 0..1.
        /// </summary>
        public float fillAmount { get; set; } = 1f;
    }
}
