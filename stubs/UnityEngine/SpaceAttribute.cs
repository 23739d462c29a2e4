// Stand-ins for the UnityEngine inspector and script attributes (Unity engine, not rebuilt): markers only.
using System;

namespace UnityEngine
{
    public sealed class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height = 8f)
        {
        }
    }
}
