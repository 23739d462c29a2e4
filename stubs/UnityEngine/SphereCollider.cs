// Stand-in for UnityEngine.SphereCollider (Unity engine, not rebuilt): keeps its sphere.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        private float _radius = 0.5f;

        public float radius
        {
            get => _radius;
            set => _radius = value;
        }
    }
}
