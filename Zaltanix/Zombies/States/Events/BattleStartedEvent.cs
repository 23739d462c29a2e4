/*
 * Message bus event carrying no data; its type alone is the signal.
 */
using Zaltanix.Messaging;

namespace Zaltanix.Zombies.States.Events
{
    public class BattleStartedEvent : IMessageBusEvent
    {
    }
}
