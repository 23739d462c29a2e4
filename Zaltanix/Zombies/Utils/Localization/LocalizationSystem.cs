/*
 * Holds localized texts as a table per category, replaced as a whole by SetTexts. Localize extends
 * string so any key can be looked up in one call.
 */
using System.Collections.Generic;

namespace Zaltanix.Zombies.Utils.Localization
{
    public static class LocalizationSystem
    {
        public enum ECategory
        {
            UI,
            Characters,
            Skills,
            Rooms,
            GachaSpins,
            Store
        }

        private static IDictionary<ECategory, IDictionary<string, string>> _texts = new Dictionary<ECategory, IDictionary<string, string>>();

        public static void SetTexts(IDictionary<ECategory, IDictionary<string, string>> texts)
        {
            // Stored as given, not copied, so later changes to the caller's dictionaries show up
            // here.
            _texts = texts;
        }

        // A key without a text in its category shows as itself.
        public static string Localize(this string key, ECategory category = ECategory.UI)
        {
            // A null key returns null, and a category missing from the table also falls back to
            // the key.
            return key != null && _texts.TryGetValue(category, out IDictionary<string, string> texts) && texts.TryGetValue(key, out string text) ? text : key;
        }
    }
}
