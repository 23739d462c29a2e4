/*
 * Settings holding a store page address and an INACTIVITY_TIME value of 60.
 */
namespace Zaltanix.Zombies.Settings
{
    public class ZombiesGameSettings
    {
        public string URL_GOOGLE_PLAY { get; } = "https://play.google.com/store/apps/details?id=com.zaltanix.zombies";
        public float INACTIVITY_TIME { get; } = 60f;
    }
}
