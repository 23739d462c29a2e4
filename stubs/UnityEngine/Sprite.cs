// Stand-in for UnityEngine.Sprite (Unity engine, not rebuilt): an asset reference without pixels.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture?.name };
        }
    }
}
