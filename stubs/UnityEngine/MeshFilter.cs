// Stand-in for UnityEngine.MeshFilter (Unity engine, not rebuilt): holds the mesh; `mesh` gives this filter its own
// copy of a shared mesh, as Unity does.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        private Mesh _mesh;
        [System.NonSerialized] private Mesh _instance;

        public Mesh sharedMesh
        {
            get => _mesh;
            set => _mesh = value;
        }

        public Mesh mesh
        {
            get
            {
                if (IsNull(_mesh) || ReferenceEquals(_mesh, _instance))
                    return _mesh;
                _instance = (Mesh)_mesh.CloneAsset();
                _instance.name = _mesh.name + " Instance";
                _mesh = _instance;
                return _mesh;
            }
            set => _mesh = value;
        }
    }
}
