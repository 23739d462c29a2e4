// Stand-ins for the UnityEngine inspector and script attributes (Unity engine, not rebuilt): markers only.
using System;

namespace UnityEngine
{
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
