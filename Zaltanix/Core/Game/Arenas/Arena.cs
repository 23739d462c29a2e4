/*
 * Plain data for an arena: its id, icon, minimum elo and playable flag.
 */
namespace Zaltanix.Core.Game.Arenas
{
    public class Arena
    {
        public string id;
        public string icon;
        public int min_elo;
        public bool playable;
    }
}
