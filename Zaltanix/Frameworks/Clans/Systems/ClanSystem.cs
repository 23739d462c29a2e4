/*
 * Reads clan membership from the injected user model. It creates a clan by sending a
 * CallCreateClan whose id is built from the server time and the user id, and its two reply
 * handlers pass either a new Clan or SERVER_ERROR to the callback.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Frameworks.Clans.Model;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.clans;
using zaltanix.coreserver.controllers;
using Zenject;

namespace Zaltanix.Frameworks.Clans.Systems
{
    public class ClanSystem
    {
        [ Inject ] private UserController _userController;
        [ Inject ] private CallFactory _callFactory;
        [ Inject ] private ServerTimeController _serverTime;

        public bool IsMember()
        {
            // A null or empty clanId means the user is not a member.
            return !string.IsNullOrEmpty( _userController.Model.clanId );
        }

        public void Create( string name, string description, Dictionary< string, string > visuals, Action< IClan, EClanOperationError > callback )
        {
            var call = _callFactory.Create< CallCreateClan >();
            // Timestamp 5000 and user id u42 give the id "CLAN_5000-u42".
            call.id = "CLAN_" + _serverTime.GetServerTimestamp() + "-" + _userController.Model.Id;
            call.name = name;
            call.description = description;
            call.visuals = visuals;
            call.Call( reply =>
            {
                var clan = new Clan();
                // The Clan is built from the values that were sent, not from the reply.
                clan.AssociateWith( new ClanDynamicModel { id = call.id, name = name, description = description, visuals = visuals } );
                callback( clan, EClanOperationError.NONE );
            }, reply => callback( null, EClanOperationError.SERVER_ERROR ) );
        }
    }
}
