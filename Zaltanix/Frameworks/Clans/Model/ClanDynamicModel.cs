/*
 * Raw clan fields: id, name, description, and a string map of visuals that starts out empty.
 */
using System.Collections.Generic;

namespace Zaltanix.Frameworks.Clans.Model
{
    public class ClanDynamicModel
    {
        public string id;
        public string name;
        public string description;
        public Dictionary< string, string > visuals = new Dictionary< string, string >();
    }
}
