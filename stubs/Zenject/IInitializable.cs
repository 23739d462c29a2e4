// Stand-in for Zenject's IInitializable (Zenject package, not served here): called once the context has started.
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }
}
