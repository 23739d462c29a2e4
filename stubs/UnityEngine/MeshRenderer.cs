// Stand-in for UnityEngine.MeshRenderer (Unity engine, not rebuilt): a Renderer; nothing is drawn.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
