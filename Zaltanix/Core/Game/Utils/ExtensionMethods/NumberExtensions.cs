/*
 * Formats ints and floats with '.' between digit groups and ',' before decimals. With the default
 * N0, 1234567 gives "1.234.567"; with N1, 1234.5f gives "1.234,5".
 */
using System.Globalization;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class NumberExtensions
    {
        private static readonly NumberFormatInfo DotSeparated = new NumberFormatInfo { NumberGroupSeparator = ".", NumberDecimalSeparator = "," };

        public static string ToDotSeparated( this int value, string format = "N0" )
        {
            return value.ToString( format, DotSeparated );
        }

        public static string ToDotSeparated( this float value, string format = "N0" )
        {
            return value.ToString( format, DotSeparated );
        }
    }
}
