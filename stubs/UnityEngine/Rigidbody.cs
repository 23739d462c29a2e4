// Stand-in for UnityEngine.Rigidbody (Unity engine, not rebuilt): its pose is the transform's; each frame a
// body moves by its velocity (no gravity, forces or collisions are simulated).
namespace UnityEngine
{
    public class Rigidbody : Component, IEngineTicked
    {
        [System.NonSerialized] private Vector3 _velocity;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation => transform.rotation;

        public Vector3 velocity
        {
            get => _velocity;
            set => _velocity = value;
        }

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        void IEngineTicked.EngineTick(float deltaTime)
        {
            if (_velocity != Vector3.zero)
                transform.position += _velocity * deltaTime;
        }
    }
}
