// Part of the Zenject stand-in: one contract bound in a container, and how its value is made.
using System;

namespace Zenject
{
    internal sealed class Binding
    {
        internal enum EScope
        {
            Transient,
            Single,
            Cached
        }

        internal enum ESource
        {
            New,
            Instance,
            Method,
            Resolve,
            NewComponentOnNewGameObject
        }

        internal Type contract;
        internal object id;
        internal Type concrete;
        internal EScope scope = EScope.Transient;
        internal ESource source = ESource.New;
        internal object instance;
        internal Func<DiContainer, object> method;
        internal bool nonLazy;
        internal bool hasCached;
        internal object cached;
    }
}
