// Stand-in for Zenject's PlaceholderFactory (Zenject package, not served here): Create makes a new TValue through the
// container that bound the factory (BindFactory), handing the arguments to its constructor and injecting it.
namespace Zenject
{
    public abstract class PlaceholderFactoryBase<TValue>
    {
        [Inject]
        protected DiContainer Container;

        protected TValue CreateInternal(params object[] args) => Container.Instantiate<TValue>(args);
    }

    public class PlaceholderFactory<TValue> : PlaceholderFactoryBase<TValue>
    {
        public virtual TValue Create() => CreateInternal();
    }

    public class PlaceholderFactory<TParam1, TValue> : PlaceholderFactoryBase<TValue>
    {
        public virtual TValue Create(TParam1 param1) => CreateInternal(param1);
    }

    public class PlaceholderFactory<TParam1, TParam2, TValue> : PlaceholderFactoryBase<TValue>
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2) => CreateInternal(param1, param2);
    }
}
