/*
 * Every set of Value, even to an equal value, calls the subscribers with the new value. Subscribe
 * returns a handle whose Dispose removes that one handler.
 */
using System;

namespace zaltanix.corebase
{
    // A value whose changes are sent to its subscribers.
    public class ReactiveProperty< T >
    {
        private T _value;
        private event Action< T > Changed;

        public ReactiveProperty( T value = default )
        {
            _value = value;
        }

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                Changed?.Invoke( value );
            }
        }

        public IDisposable Subscribe( Action< T > onChanged )
        {
            Changed += onChanged;
            // Disposing twice does nothing, because Subscription drops its action after the first
            // call.
            return new Subscription( () => Changed -= onChanged );
        }

        public void UnsubscribeAll()
        {
            // Removes every handler at once; handles from Subscribe stay usable, and removing a
            // handler from an empty event does nothing.
            Changed = null;
        }

        private class Subscription : IDisposable
        {
            private Action _dispose;

            public Subscription( Action dispose )
            {
                _dispose = dispose;
            }

            public void Dispose()
            {
                _dispose?.Invoke();
                _dispose = null;
            }
        }
    }
}
