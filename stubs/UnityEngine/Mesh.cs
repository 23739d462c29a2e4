// Stand-in for UnityEngine.Mesh (Unity engine, not rebuilt): an asset reference without geometry.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Mesh()
        {
            name = "";
        }
    }
}
