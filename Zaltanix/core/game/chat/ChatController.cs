/*
 * Keeps chat messages per channel in memory and publishes local messages. Each message is built
 * from the user's nick, Elo, clan name and server time, stored in its channel list, then announced
 * on the message bus. Channel lists are created on first access.
 */
using System.Collections.Generic;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Chat;
using zaltanix.core.game.chat.events;
using zaltanix.core.model.chat;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using Zenject;

namespace zaltanix.core.game.chat
{
    public class ChatController
    {
        public string chatRegion = "region_en";

        [ Inject ] private IMessageBus _messageBus;
        [ Inject ] private UserController _userController;
        [ Inject ] private ChatMessageFactory _messageFactory;
        [ Inject ] private ServerTimeController _serverTime;

        private readonly Dictionary< string, List< ChatMessagePair > > _channels = new Dictionary< string, List< ChatMessagePair > >();

        public List< ChatMessagePair > GetChannelMessages( string channel )
        {
            // The live list is returned, so callers see later additions. An unknown channel gets a
            // new empty list.
            if( !_channels.TryGetValue( channel, out List< ChatMessagePair > messages ) )
                _channels[ channel ] = messages = new List< ChatMessagePair >();
            return messages;
        }

        public void PublishMessage( string text, string channel )
        {
            IChatMessage message = _messageFactory.Create();
            message.SenderId = _userController.GetNick();
            message.MessageText = text;
            message.Elo = _userController.GetElo();
            // The clan id is empty, never null, when the user has no clan name.
            message.ClanId = _userController.Model.clanName ?? string.Empty;
            message.TimeStamp = _serverTime.GetServerTimestamp();

            // The message is stored before the notify, so a listener that reads the channel
            // already finds it.
            GetChannelMessages( channel ).Add( new ChatMessagePair( message.SenderId, message ) );
            _messageBus.Notify( new ChatMessageReceivedEvent( new[] { message.SenderId }, new[] { message } ) );
        }

        // Ends the chat session and opens it again at once, under the user's current nick.
        public void Disconnect()
        {
            _messageBus.Notify( new ChatDisconnectEvent() );
            _messageBus.Notify( new ChatConnectEvent() );
        }
    }
}
