/*
 * Game configuration values: the sync-error restart flag, PvP minimum level, base camp width and
 * height, and ground level.
 */
namespace Zaltanix.Zombies.Model.Config
{
    public class ConfigurationStaticModel
    {
        public bool restart_on_sync_error;
        public int pvp_min_level;
        public int base_camp_width;
        public int base_camp_height;
        public int ground_level;
    }
}
