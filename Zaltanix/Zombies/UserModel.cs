/*
 * Extends the core user model with a clanVisuals string-to-string map that starts empty rather
 * than null.
 */
using System.Collections.Generic;

namespace Zaltanix.Zombies
{
    public class UserModel : zaltanix.corebase.user.UserModel
    {
        public Dictionary<string, string> clanVisuals { get; set; } = new Dictionary<string, string>();
    }
}
