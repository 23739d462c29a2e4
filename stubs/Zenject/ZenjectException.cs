// Stand-in for Zenject's ZenjectException (Zenject package, not served here).
using System;

namespace Zenject
{
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }
}
