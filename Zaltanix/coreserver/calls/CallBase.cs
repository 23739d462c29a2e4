/*
 * Base for server requests. Call sends the object through GameServer.Send; on acceptance it clears
 * errorCode, applies OnAccepted, then calls onSuccess, and on rejection it stores the server's
 * code and calls onError.
 */
using System;
using Server;

namespace zaltanix.coreserver.calls
{
    public class CallBase
    {
        public int errorCode;

        public void Call( Action< CallBase > onSuccess = null, Action< CallBase > onError = null )
        {
            GameServer.Send( this, () =>
            {
                errorCode = 0;
                OnAccepted();
                onSuccess?.Invoke( this );
            }, code =>
            {
                errorCode = code;
                onError?.Invoke( this );
            } );
        }

        // What an accepted call writes to the client's own data.
        protected virtual void OnAccepted()
        {
        }
    }
}
