// Stand-in for UnityEngine.SphereCollider (Unity engine, not rebuilt): keeps its sphere.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        private Vector3 _center;
        private float _radius = 0.5f;

        public Vector3 center
        {
            get => _center;
            set => _center = value;
        }

        public float radius
        {
            get => _radius;
            set => _radius = value;
        }
    }
}
