using Server;
using UnityEngine;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zenject;

namespace zaltanix.coreserver.controllers
{
    public class ServerTimeController : MonoBehaviour, ITimeProvider
    {
        public class SecondElapsedEvent : IMessageBusEvent
        {
            public SecondElapsedEvent( int time )
            {
                Time = time;
            }

            public int Time { get; }
        }

        [ Inject ] private IMessageBusGlobalSubscriber _messageBus;

        private int _lastTime;

        public int Time => GameServer.Time;

        public int GetServerTimestamp()
        {
            return GameServer.Time;
        }

        private void Start()
        {
            _lastTime = Time;
        }

        private void Update()
        {
            while( _lastTime < Time )
                _messageBus.Notify( new SecondElapsedEvent( ++_lastTime ) );
        }
    }
}
