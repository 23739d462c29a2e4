// Stand-in for UnityEngine.Texture2D (Unity engine, not rebuilt): an asset reference without pixels.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        private static Texture2D _white;

        public Texture2D(int width, int height)
        {
        }

        public static Texture2D whiteTexture => _white ?? (_white = new Texture2D(4, 4) { name = "white" });
    }
}
