/*
 * Creates calls through the Zenject container, so their [Inject] fields such as UserController are
 * filled.
 */
using Zenject;

namespace zaltanix.coreserver.calls
{
    public class CallFactory
    {
        [ Inject ] private DiContainer _container;

        public T Create< T >() where T : CallBase
        {
            return _container.Instantiate< T >();
        }
    }
}
