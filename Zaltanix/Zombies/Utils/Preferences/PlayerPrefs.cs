/*
 * Declares an empty static class; inside this namespace an unqualified PlayerPrefs refers to it
 * rather than to UnityEngine.PlayerPrefs.
 */
namespace Zaltanix.Zombies.Utils.Preferences
{
    public static class PlayerPrefs
    {
    }
}
