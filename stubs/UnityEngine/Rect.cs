// Stand-in for UnityEngine.Rect (Unity engine, not rebuilt): a 2D rectangle.
namespace UnityEngine
{
    public struct Rect
    {
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.width = width;
            this.height = height;
        }

        public Vector2 size => new Vector2(width, height);
    }
}
