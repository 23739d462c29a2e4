// Stand-in for UnityEngine.Collider (Unity engine, not rebuilt): a switchable shape; physics is not simulated, so
// trigger messages come from the host, as Unity's physics would send them.
namespace UnityEngine
{
    public class Collider : Component
    {
        private bool _enabled = true;
        private bool _isTrigger;

        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public bool isTrigger
        {
            get => _isTrigger;
            set => _isTrigger = value;
        }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }
}
