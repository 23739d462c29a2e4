// Stand-in for UnityEngine.BoxCollider (Unity engine, not rebuilt): keeps its box.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        private Vector3 _center;
        private Vector3 _size = Vector3.one;

        public Vector3 center
        {
            get => _center;
            set => _center = value;
        }

        public Vector3 size
        {
            get => _size;
            set => _size = value;
        }
    }
}
