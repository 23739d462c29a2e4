// Stand-in for Zenject's InjectAttribute (Zenject package, not served here): marks a field or method for the
// container to fill.
using System;

namespace Zenject
{
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
    }
}
