/*
 * Local player's saved profile: identity, nick, Elo, clan, and resource amounts keyed by resource
 * id, each observable for changes.
 */
using System.Collections.Generic;

namespace zaltanix.corebase.user
{
    public class UserModel
    {
        public string id_user;
        public string nick;
        public int elo;
        public Dictionary< string, ReactiveProperty< int > > resources = new Dictionary< string, ReactiveProperty< int > >();

        public string Id => id_user;
        public string clanId { get; set; }
        public string clanName { get; set; }
    }
}
