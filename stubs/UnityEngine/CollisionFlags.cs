// Stand-in for UnityEngine.CollisionFlags (Unity engine, not rebuilt): what a CharacterController.Move touched.
using System;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }
}
