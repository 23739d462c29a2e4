// Stand-in for Language (M2H Localization package, global namespace; not rebuilt): a small built-in English table of
// the keys the game reads; an unknown key gives the key itself.
using System.Collections.Generic;

public static class Language
{
    private static readonly Dictionary<string, Dictionary<string, string>> Sheets = new Dictionary<string, Dictionary<string, string>>
    {
        ["UI"] = new Dictionary<string, string>
        {
            ["UI_INACTIVITY_ERROR"] = "You have been inactive for too long. Please reconnect.",
            ["UI_ACCEPT"] = "Accept",
            ["UI_LOGIN_ERROR_TITLE"] = "Login error",
            ["UI_LOGIN_ERROR_DESCRIPTION"] = "Could not log in to the server. Please try again.",
            ["UI_LOGIN_ERROR_BUTTON"] = "Retry"
        }
    };

    public static string Get(string key, string sheetTitle)
    {
        if (key != null && sheetTitle != null && Sheets.TryGetValue(sheetTitle, out Dictionary<string, string> sheet)
            && sheet.TryGetValue(key, out string text))
            return text;
        return key;
    }
}
