// Stand-in for Zenject's InjectAttribute (Zenject package, not served here): marks a field, property, method or
// constructor for the container to fill.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
        public bool Optional { get; set; }
    }
}
