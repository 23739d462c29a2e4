// Stand-in for UnityEngine.Sprite (Unity engine, not rebuilt): an asset reference without pixels.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name };
    }
}
