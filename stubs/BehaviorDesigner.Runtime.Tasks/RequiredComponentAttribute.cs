// Stand-in for BehaviorDesigner.Runtime.Tasks.RequiredComponentAttribute (Behavior Designer, not rebuilt): a marker
// that nothing enforces.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequiredComponentAttribute : Attribute
    {
        public readonly Type mComponentType;

        public RequiredComponentAttribute(Type componentType)
        {
            mComponentType = componentType;
        }

        public Type ComponentType => mComponentType;
    }
}
