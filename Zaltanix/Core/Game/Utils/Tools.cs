/*
 * Parses a hex colour such as "#FF8000" into an opaque Color, here about (1, 0.502, 0).
 */
using UnityEngine;

namespace Zaltanix.Core.Game.Utils
{
    public static class Tools
    {
        public static Color HexToRGB( string hex )
        {
            int rgb = System.Convert.ToInt32( hex.TrimStart( '#' ), 16 );
            return new Color( ( ( rgb >> 16 ) & 255 ) / 255f, ( ( rgb >> 8 ) & 255 ) / 255f, ( rgb & 255 ) / 255f );
        }
    }
}
