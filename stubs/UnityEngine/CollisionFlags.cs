// Stand-in for UnityEngine.CollisionFlags (Unity engine, not rebuilt): what a CharacterController.Move touched.
using System;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0
    }
}
