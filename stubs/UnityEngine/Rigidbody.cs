// Stand-in for UnityEngine.Rigidbody (Unity engine, not rebuilt): its pose is the transform's; each frame a
// non-kinematic body moves by its velocity (no gravity, forces or collisions are simulated).
namespace UnityEngine
{
    public class Rigidbody : Component, IEngineTicked
    {
        private float _mass = 1f;
        private bool _useGravity = true;
        private bool _isKinematic;
        [System.NonSerialized] private Vector3 _velocity;
        [System.NonSerialized] private Vector3 _angularVelocity;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public Vector3 velocity
        {
            get => _velocity;
            set => _velocity = value;
        }

        public Vector3 angularVelocity
        {
            get => _angularVelocity;
            set => _angularVelocity = value;
        }

        public float mass
        {
            get => _mass;
            set => _mass = value;
        }

        public bool useGravity
        {
            get => _useGravity;
            set => _useGravity = value;
        }

        public bool isKinematic
        {
            get => _isKinematic;
            set => _isKinematic = value;
        }

        public void MovePosition(Vector3 position) => transform.position = position;

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        void IEngineTicked.EngineTick(float deltaTime)
        {
            if (!_isKinematic && _velocity != Vector3.zero)
                transform.position += _velocity * deltaTime;
        }
    }
}
