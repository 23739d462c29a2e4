/*
 * Converts between world positions and cells of a grid whose origin is this transform's position,
 * using the configured cell width and height. HoveredCell casts a ray from Camera.main through the
 * mouse and converts the point where it crosses this transform's z plane. Subscribing and
 * unsubscribing only toggle the component's enabled flag.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Input
{
    public class MouseToGrid : MonoBehaviour
    {
        public float cellWidth;
        public float cellHeight;
        public int columns;
        public int rows;

        public Vector2 HoveredCell
        {
            get
            {
                Ray ray = Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
                // Moves along the ray by the fraction of its direction needed to reach this
                // transform's z, giving the point on the grid plane under the cursor.
                return ConvertToGridPositionRounded(ray.origin + ray.direction * ((transform.position.z - ray.origin.z) / ray.direction.z));
            }
        }

        public Vector3 ConvertToWorldPosition(int x, int y)
        {
            // E.g. cell (2,1) with cells 1.5 wide and 2 high lands at origin + (3,2,0).
            return transform.position + new Vector3(x * cellWidth, y * cellHeight, 0);
        }

        public Vector3 ConvertToWorldPosition(Vector2 gridPosition)
        {
            // The cast to int truncates toward zero, so (2.7, -1.5) becomes cell (2, -1).
            return ConvertToWorldPosition((int)gridPosition.x, (int)gridPosition.y);
        }

        public Vector2 ConvertToGridPositionRounded(Vector3 worldPosition)
        {
            Vector3 local = worldPosition - transform.position;
            // The 0.01 bias stops a point sitting just short of a boundary from dropping a cell;
            // e.g. local x 2.995 with width 1 gives floor(3.005) = 3, not 2.
            return new Vector2(Mathf.FloorToInt(local.x / cellWidth + 0.01f), Mathf.FloorToInt(local.y / cellHeight + 0.01f));
        }

        public void SubscribeToEvents()
        {
            enabled = true;
        }

        public void UnsubscribeToEvents()
        {
            enabled = false;
        }
    }
}
