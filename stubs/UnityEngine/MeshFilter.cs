// Stand-in for UnityEngine.MeshFilter (Unity engine, not rebuilt): holds the mesh.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        private Mesh _mesh;

        public Mesh sharedMesh
        {
            get => _mesh;
            set => _mesh = value;
        }

        /// <summary>
        /// This stub's mesh can only be set; Unity's getter also gives this filter its own copy of
        /// the mesh.
        /// </summary>
        public Mesh mesh
        {
            set => _mesh = value;
        }
    }
}
