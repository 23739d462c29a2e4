// Stand-in for PlayerPrefsX (ArrayPrefs2 community script, global namespace; not rebuilt): a bool kept in
// PlayerPrefs as 1 or 0.
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }
}
