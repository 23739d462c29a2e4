// Stand-in for UnityEngine.CharacterController (Unity engine, not rebuilt): Move shifts the transform by the motion;
// there are no collisions, so it never touches anything.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            return CollisionFlags.None;
        }
    }
}
