// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not rebuilt): preferences kept in memory for the run.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();
    }
}
