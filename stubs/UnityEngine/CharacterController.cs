// Stand-in for UnityEngine.CharacterController (Unity engine, not rebuilt): Move shifts the transform by the motion;
// there are no collisions, so it never touches anything.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        private float _radius = 0.5f;
        private float _height = 2f;
        private Vector3 _center;
        [System.NonSerialized] private Vector3 _velocity;

        public float radius
        {
            get => _radius;
            set => _radius = value;
        }

        public float height
        {
            get => _height;
            set => _height = value;
        }

        public Vector3 center
        {
            get => _center;
            set => _center = value;
        }

        public Vector3 velocity => _velocity;

        public bool isGrounded => false;

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            _velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.None;
        }

        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
            return isGrounded;
        }
    }
}
