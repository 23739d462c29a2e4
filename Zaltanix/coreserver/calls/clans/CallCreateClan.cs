/*
 * Clan creation request with id, name, description and visual string pairs; it has no local effect
 * on acceptance.
 */
using System.Collections.Generic;

namespace zaltanix.coreserver.calls.clans
{
    public class CallCreateClan : CallBase
    {
        public string id;
        public string name;
        public string description;
        public Dictionary< string, string > visuals;
    }
}
