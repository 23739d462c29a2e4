// Stand-in for Zenject's DiContainer (Zenject package, not served here): a small real container. Bindings by
// contract and Id, looked up here and then in the parent; [Inject] fields and methods (base classes included,
// methods after fields); AsSingle shares one object per concrete type; prefabs are injected before Awake.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly DiContainer _parent;
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();
        private readonly HashSet<object> _injected = new HashSet<object>(ReferenceEqualityComparer.Instance);
        private readonly List<IInitializable> _initialized = new List<IInitializable>();

        public DiContainer()
        {
        }

        public DiContainer(DiContainer parent)
        {
            _parent = parent;
        }

        internal Transform DefaultParent { get; set; }

        public DiContainer CreateSubContainer() => new DiContainer(this);

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>() => Bind<TContract>(typeof(TContract));

        public ConcreteIdBinderGeneric<TContract> BindInstance<TContract>(TContract instance)
        {
            return Bind<TContract>().FromInstance(instance);
        }

        /// <summary>
        /// These BindFactory overloads ignore TValue and the parameter types: they only bind
        /// TFactory as a cached class, built like any other class. Zenject instead sets up the
        /// factory so that it creates TValue.
        /// </summary>
        public ConcreteIdBinderGeneric<TFactory> BindFactory<TValue, TFactory>() => Bind<TFactory>().AsCached();

        public ConcreteIdBinderGeneric<TFactory> BindFactory<TParam1, TValue, TFactory>() => Bind<TFactory>().AsCached();

        public ConcreteIdBinderGeneric<TFactory> BindFactory<TParam1, TParam2, TValue, TFactory>() => Bind<TFactory>().AsCached();

        public ConcreteIdBinderGeneric<object> BindInterfacesTo<T>() => Bind<object>(typeof(T).GetInterfaces()).To(typeof(T));

        public ConcreteIdBinderGeneric<object> BindInterfacesAndSelfTo<T>()
        {
            return Bind<object>(typeof(T).GetInterfaces().Concat(new[] { typeof(T) }).ToArray()).To(typeof(T));
        }

        public ConcreteIdBinderGeneric<object> BindAllInterfacesAndSelf<T>() => BindInterfacesAndSelfTo<T>();

        private ConcreteIdBinderGeneric<T> Bind<T>(params Type[] contracts)
        {
            var bindings = contracts.Select(c => new Binding { contract = c, concrete = c }).ToList();
            _bindings.AddRange(bindings);
            return new ConcreteIdBinderGeneric<T>(bindings);
        }

        private DiContainer Owner(Type contract, object id)
        {
            if (_bindings.Any(b => b.contract == contract && Equals(b.id, id)))
                return this;
            return _parent?.Owner(contract, id);
        }

        public TContract Resolve<TContract>() => (TContract)Resolve(typeof(TContract));

        public object Resolve(Type contract) => Resolve(contract, null, false, null);

        public TContract ResolveId<TContract>(object id) => (TContract)Resolve(typeof(TContract), id, false, null);

        private object Resolve(Type contract, object id, bool optional, Type injectedInto)
        {
            if (contract == typeof(DiContainer) && id == null)
                return this;
            DiContainer owner = Owner(contract, id);
            if (owner != null && owner != this)
                return owner.Resolve(contract, id, optional, injectedInto);
            List<Binding> found = _bindings.Where(b => b.contract == contract && Equals(b.id, id)).ToList();
            if (found.Count == 1)
                return Provide(found[0]);
            if (found.Count == 0 && optional)
                return null;
            string where = injectedInto == null ? string.Empty : " while injecting into '" + injectedInto.Name + "'";
            string withId = id == null ? string.Empty : " with ID '" + id + "'";
            throw new ZenjectException((found.Count == 0 ? "Unable to resolve '" : "Found multiple matches when only one was expected for type '") + contract.Name + "'" + withId + where);
        }

        private object Provide(Binding binding)
        {
            if (binding.source == Binding.ESource.Instance)
            {
                InjectOnce(binding.instance);
                return binding.instance;
            }

            if (binding.hasCached)
                return binding.cached;
            if (binding.scope == Binding.EScope.Single && _singles.TryGetValue(binding.concrete, out object single))
                return single;

            object value;
            switch (binding.source)
            {
                case Binding.ESource.Method:
                    value = binding.method(this);
                    Remember(binding, value);
                    break;
                case Binding.ESource.Resolve:
                    value = Resolve(binding.concrete, null, false, null);
                    Remember(binding, value);
                    break;
                default:
                    value = typeof(Component).IsAssignableFrom(binding.concrete)
                        ? InstantiateComponentOnNewGameObject(binding.concrete, binding.concrete.Name, binding)
                        : Instantiate(binding.concrete, new object[0], binding);
                    break;
            }

            return value;
        }

        private void Remember(Binding binding, object value)
        {
            if (binding == null)
                return;
            if (binding.scope == Binding.EScope.Single)
                _singles[binding.concrete] = value;
            else if (binding.scope == Binding.EScope.Cached)
            {
                binding.hasCached = true;
                binding.cached = value;
            }
        }

        public T Instantiate<T>() => (T)Instantiate(typeof(T), new object[0], null);

        public T Instantiate<T>(IEnumerable<object> extraArgs) => (T)Instantiate(typeof(T), extraArgs.ToArray(), null);

        private object Instantiate(Type concrete, object[] extraArgs, Binding binding)
        {
            if (concrete.IsAbstract)
                throw new ZenjectException("Unable to instantiate abstract type '" + concrete.Name + "'");
            ConstructorInfo[] ctors = concrete.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo ctor = (ctors.Count(c => c.IsPublic) == 1 ? ctors.First(c => c.IsPublic) : null)
                                   ?? ctors.FirstOrDefault(c => c.GetParameters().Length == 0)
                                   ?? ctors.First();
            var extras = extraArgs.ToList();
            object[] args = ctor.GetParameters().Select(p =>
            {
                object extra = extras.FirstOrDefault(a => a != null && p.ParameterType.IsInstanceOfType(a));
                if (extra != null)
                {
                    extras.Remove(extra);
                    return extra;
                }

                return Resolve(p.ParameterType, null, p.IsOptional, concrete);
            }).ToArray();
            object value = ctor.Invoke(args);
            Remember(binding, value);
            Inject(value, extras);
            return value;
        }

        public void Inject(object injectable) => Inject(injectable, new List<object>());

        private void Inject(object injectable, List<object> extras)
        {
            if (injectable == null)
                return;
            _injected.Add(injectable);
            Type type = injectable.GetType();
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                chain.Insert(0, t);

            // Only fields and methods marked [Inject] are filled here, unlike Zenject, which also
            // injects [Inject] properties. Fields are never optional in this stub, and method
            // parameters never carry an Id.
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(Members))
                {
                    InjectAttribute inject = field.GetCustomAttribute<InjectAttribute>();
                    if (inject != null)
                        field.SetValue(injectable, Value(field.FieldType, inject.Id, false, extras, type));
                }
            }

            foreach (Type t in chain)
            {
                foreach (MethodInfo method in t.GetMethods(Members))
                {
                    if (method.GetCustomAttribute<InjectAttribute>() == null)
                        continue;
                    object[] args = method.GetParameters().Select(p => Value(p.ParameterType, null, p.IsOptional, extras, type)).ToArray();
                    try
                    {
                        method.Invoke(injectable, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw e.InnerException ?? e;
                    }
                }
            }
        }

        private object Value(Type type, object id, bool optional, List<object> extras, Type into)
        {
            object extra = extras.FirstOrDefault(a => a != null && type.IsInstanceOfType(a));
            if (extra != null && id == null)
                return extra;
            return Resolve(type, id, optional, into);
        }

        private void InjectOnce(object value)
        {
            if (value is UnityEngine.Object || _injected.Contains(value))
                return;
            Inject(value);
        }

        public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parentTransform)
        {
            GameObject source = prefab as GameObject ?? ((Component)prefab).gameObject;
            return (GameObject)Cloning.Instantiate(source, parentTransform, false, null, InjectGameObject);
        }

        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab) => InstantiatePrefabForComponent<T>(prefab, null);

        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, Transform parentTransform)
        {
            // If no component of type T is found, this stub returns the default value, null for a
            // reference type, where Zenject fails with an error.
            return InstantiatePrefab(prefab, parentTransform).GetComponentInChildren<T>(true);
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!(behaviour is Context))
                    Inject(behaviour);
            }
        }

        public T InstantiateComponentOnNewGameObject<T>() where T : Component
        {
            return (T)InstantiateComponentOnNewGameObject(typeof(T), typeof(T).Name, null);
        }

        private object InstantiateComponentOnNewGameObject(Type type, string name, Binding binding)
        {
            var go = new GameObject(name);
            go.transform.SetParent(DefaultParent, false);
            return go.AddComponent(type, c =>
            {
                Remember(binding, c);
                Inject(c);
            });
        }

        internal void ResolveRoots()
        {
            foreach (Binding binding in _bindings.Where(b => b.nonLazy).ToList())
                Provide(binding);
        }

        /// <summary>
        /// IInitializables run in the order they were bound, and each object runs only once.
        /// Zenject instead orders them by any execution order or priority set for them.
        /// </summary>
        internal void InitializeAll()
        {
            foreach (Binding binding in _bindings.Where(b => b.contract == typeof(IInitializable)).ToList())
            {
                var initializable = (IInitializable)Provide(binding);
                if (_initialized.Contains(initializable))
                    continue;
                _initialized.Add(initializable);
                initializable.Initialize();
            }
        }
    }
}
