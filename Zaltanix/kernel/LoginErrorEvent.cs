/*
 * A message-bus event that carries one integer error code.
 */
using Zaltanix.Messaging;

namespace zaltanix.kernel
{
    public class LoginErrorEvent : IMessageBusEvent
    {
        public int errorCode;
    }
}
