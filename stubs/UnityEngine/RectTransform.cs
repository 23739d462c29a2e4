// Stand-in for UnityEngine.RectTransform (Unity engine, not rebuilt): a UI transform with a size; layout is not computed.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
