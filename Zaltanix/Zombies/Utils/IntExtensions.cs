/*
 * Integer helpers. Clamp bounds a value between min and max. ToReadableTime turns seconds into a
 * short text with only the two largest units, treating negatives as 0.
 */
using System;

namespace Zaltanix.Zombies.Utils
{
    public static class IntExtensions
    {
        public static int Clamp(this int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static string ToReadableTime(this int seconds)
        {
            // E.g. 90061 gives "1d 1h", 3725 gives "1h 2m", 125 gives "2m 5s" and 45 gives "45s";
            // smaller units are dropped.
            TimeSpan time = TimeSpan.FromSeconds(System.Math.Max(0, seconds));
            if (time.Days > 0)
                return time.Days + "d " + time.Hours + "h";
            if (time.Hours > 0)
                return time.Hours + "h " + time.Minutes + "m";
            return time.Minutes > 0 ? time.Minutes + "m " + time.Seconds + "s" : time.Seconds + "s";
        }
    }
}
