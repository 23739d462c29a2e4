// Stand-in for Zenject's fluent binder (Zenject package, not served here): every call applies to each contract of
// one Bind statement (Bind<T>, BindInstance, BindInterfacesTo, BindInterfacesAndSelfTo, BindAllInterfacesAndSelf).
using System;
using System.Collections.Generic;

namespace Zenject
{
    public class ConcreteIdBinderGeneric<TContract>
    {
        private readonly List<Binding> _bindings;

        internal ConcreteIdBinderGeneric(List<Binding> bindings)
        {
            _bindings = bindings;
        }

        public ConcreteIdBinderGeneric<TContract> WithId(object id)
        {
            _bindings.ForEach(b => b.id = id);
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> To<TConcrete>() where TConcrete : TContract => To(typeof(TConcrete));

        public ConcreteIdBinderGeneric<TContract> To(Type concreteType)
        {
            _bindings.ForEach(b => b.concrete = concreteType);
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> FromInstance(TContract instance)
        {
            if (instance == null || instance is UnityEngine.Object o && !o)
                throw new ZenjectException("Found null instance for binding of " + typeof(TContract).Name);
            foreach (Binding b in _bindings)
            {
                b.source = Binding.ESource.Instance;
                b.instance = instance;
                b.concrete = instance.GetType();
            }

            return this;
        }

        /// <summary>
        /// The method receives the container itself here, while Zenject's FromMethod passes an
        /// InjectContext.
        /// </summary>
        public ConcreteIdBinderGeneric<TContract> FromMethod(Func<DiContainer, TContract> method)
        {
            foreach (Binding b in _bindings)
            {
                b.source = Binding.ESource.Method;
                b.method = c => method(c);
            }

            return this;
        }

        public ConcreteIdBinderGeneric<TContract> FromResolve()
        {
            _bindings.ForEach(b => b.source = Binding.ESource.Resolve);
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> FromNewComponentOnNewGameObject()
        {
            _bindings.ForEach(b => b.source = Binding.ESource.NewComponentOnNewGameObject);
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> AsSingle()
        {
            _bindings.ForEach(b => b.scope = Binding.EScope.Single);
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> AsCached()
        {
            _bindings.ForEach(b => b.scope = Binding.EScope.Cached);
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> AsTransient()
        {
            _bindings.ForEach(b => b.scope = Binding.EScope.Transient);
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> NonLazy()
        {
            _bindings.ForEach(b => b.nonLazy = true);
            return this;
        }
    }
}
