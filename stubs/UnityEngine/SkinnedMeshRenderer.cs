// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity engine, not rebuilt): a Renderer holding its mesh; no skinning.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
    }
}
