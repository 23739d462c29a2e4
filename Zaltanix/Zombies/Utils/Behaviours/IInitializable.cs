/*
 * Contract for objects that report whether they are initialized and can initialize themselves.
 */
namespace Zaltanix.Zombies.Utils.Behaviours
{
    public interface IInitializable
    {
        bool IsInitialized { get; }

        void Initialize();
    }
}
