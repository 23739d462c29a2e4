// Stand-in for UnityEngine.Ray (Unity engine, not rebuilt): an origin and a unit direction.
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 _origin;
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            _origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin => _origin;

        public Vector3 direction => _direction;

        public override string ToString() => "Origin: " + _origin + ", Dir: " + _direction;
    }
}
