// Stand-in for UnityEngine.Collider (Unity engine, not rebuilt): a switchable shape; physics is not simulated, so
// trigger messages come from the host, as Unity's physics would send them, and its settings are only kept.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
}
