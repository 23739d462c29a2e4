/*
 * Drags an object across a MouseToGrid grid one whole cell at a time. A left click inside the
 * object's columns by rows footprint, or a call to EnterDragMode, starts a drag and remembers
 * which cell of the footprint was grabbed. Each frame the object is then moved so that cell stays
 * under the cursor, and OnPositionChanged reports each new cell. OnDragEnd reports the final cell
 * on release. Initialize must run before the first Update, since every step reads MouseToGrid.
 */
using System;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Input
{
    public class SnappedDragOverGrid : MonoBehaviour
    {
        public event Action<Vector2> OnPositionChanged;
        public event Action<Vector2> OnDragEnd;

        private float _cellWidth;
        private int _columns;
        private int _rows;
        private bool _dragging;
        /// <summary>
        /// Offset of the grabbed cell from the object's own cell, so the object does not jump to
        /// put its origin under the cursor.
        /// </summary>
        private Vector2 _grabbedCell;

        public MouseToGrid MouseToGrid { get; private set; }

        /// <summary>
        /// Cell containing this transform, which sits half a cell right of that cell's corner.
        /// </summary>
        public Vector2 GridPosition => MouseToGrid.ConvertToGridPositionRounded(transform.position);

        public void Initialize(MouseToGrid grid, float cellWidth, float cellHeight, int columns, int rows)
        {
            MouseToGrid = grid;
            _cellWidth = cellWidth;
            _columns = columns;
            _rows = rows;
        }

        public void EnterDragMode()
        {
            _dragging = true;
            _grabbedCell = MouseToGrid.HoveredCell - GridPosition;
        }

        private void Update()
        {
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                // E.g. object at cell (4,2) with 2 columns and 3 rows, cursor on (5,4): the offset
                // (1,2) lies inside the footprint and starts a drag.
                Vector2 cell = MouseToGrid.HoveredCell - GridPosition;
                if (cell.x >= 0 && cell.x < _columns && cell.y >= 0 && cell.y < _rows)
                {
                    _dragging = true;
                    _grabbedCell = cell;
                }
            }

            if (!_dragging)
                return;

            Vector2 target = MouseToGrid.HoveredCell - _grabbedCell;
            // Nothing moves and no event fires while the cursor stays in the same cell.
            if (target != GridPosition)
            {
                // The half-cell shift keeps the position inside the target cell, so GridPosition
                // then reads back target thanks to the rounding bias.
                Vector3 position = MouseToGrid.ConvertToWorldPosition(target) + Vector3.right * _cellWidth / 2;
                position.z = transform.position.z;
                transform.position = position;
                OnPositionChanged?.Invoke(target);
            }

            // Checked after moving, so the release frame's final move is applied before OnDragEnd
            // reports the cell.
            if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                _dragging = false;
                OnDragEnd?.Invoke(GridPosition);
            }
        }
    }
}
