// Stand-in for UnityEngine.ColorUtility (Unity engine, not rebuilt): colour to and from HTML strings.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Reads only 6 or 8 hex digits, and the '#' may be left out; Unity also takes #RGB, #RGBA and
    /// names such as red.
    /// </summary>
    public static class ColorUtility
    {
        public static string ToHtmlStringRGBA(Color color)
        {
            return Byte(color.r) + Byte(color.g) + Byte(color.b) + Byte(color.a);
        }

        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.white;
            string hex = (htmlString ?? string.Empty).TrimStart('#');
            if (hex.Length != 6 && hex.Length != 8)
                return false;
            float[] c = { 1f, 1f, 1f, 1f };
            for (int i = 0; i < hex.Length / 2; i++)
            {
                if (!int.TryParse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int value))
                    return false;
                c[i] = value / 255f;
            }

            color = new Color(c[0], c[1], c[2], c[3]);
            return true;
        }

        private static string Byte(float channel)
        {
            return ((int)Math.Round(Mathf.Clamp01(channel) * 255f)).ToString("X2");
        }
    }
}
