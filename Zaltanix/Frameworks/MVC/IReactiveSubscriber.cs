/*
 * Defines objects that subscribe and unsubscribe when asked to.
 */
namespace Zaltanix.Frameworks.MVC
{
    public interface IReactiveSubscriber
    {
        void Subscribe();
        void Unsubscribe();
    }
}
