// Stand-in for BehaviorDesigner.Runtime.Tasks.RequiredComponentAttribute (Behavior Designer, not rebuilt): a marker
// that nothing enforces.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    public class RequiredComponentAttribute : Attribute
    {
        public RequiredComponentAttribute(Type componentType)
        {
        }
    }
}
