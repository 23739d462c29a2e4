/*
 * Contract for objects that can be marked valid or invalid and reset.
 */
namespace Zaltanix.Zombies.Utils.Behaviours
{
    public interface IStateValidable
    {
        void AsValid();
        void AsInvalid();
        void ResetState();
    }
}
