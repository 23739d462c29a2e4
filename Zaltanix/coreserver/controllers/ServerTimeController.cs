/*
 * MonoBehaviour that turns the server clock into one SecondElapsedEvent per second, starting after
 * the time seen in Start. Each frame it steps _lastTime one second at a time up to the server
 * time, so after a stall every skipped second is still announced in order. For each second, rooms
 * whose build ends at exactly that second get their view refreshed when a view is found.
 */
using Server;
using UnityEngine;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.BaseCamps;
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
        [ Inject ] private BaseCamp _baseCamp;
        [ Inject ] private RoomController _roomController;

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
            // Matching build_end by equality works because each second is visited exactly once.
            while( _lastTime < Time )
            {
                _messageBus.Notify( new SecondElapsedEvent( ++_lastTime ) );
                foreach( var room in _baseCamp )
                    if( room.Building.IsBuilding && room.Building.Data.build_end == _lastTime )
                        _roomController.FindView( room )?.UpdateView( room );
            }
        }
    }
}
