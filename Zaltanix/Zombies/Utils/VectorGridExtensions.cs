/*
 * Return the neighbouring cell one step left, right or down by shifting x or y by one; e.g.
 * (3,2).Bottom() is (3,1).
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils
{
    public static class VectorGridExtensions
    {
        public static Vector2 Left(this Vector2 cell) => new Vector2(cell.x - 1, cell.y);

        public static Vector2 Right(this Vector2 cell) => new Vector2(cell.x + 1, cell.y);

        public static Vector2 Bottom(this Vector2 cell) => new Vector2(cell.x, cell.y - 1);
    }
}
