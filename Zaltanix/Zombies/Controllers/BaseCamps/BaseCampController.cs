/*
 * Places, removes and checks rooms on the base camp grid and keeps their views in step with it.
 * Placement goes through FitsIn, writes the room's cell into the model, adds it to the camp and
 * moves or creates its view at CellPosition. Rooms in limbo are already in the camp with a
 * remembered cell until PlaceRoom succeeds for them. CheckLayoutConnectivity fills the reachable
 * set that CanBeReached reads, so it must run after layout changes for that answer to be current.
 * Underground tiles are made lazily per cell and shown only on empty cells below ground level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems.Rooms;
using Zaltanix.Zombies.Views.BaseCamps;
using Zaltanix.Zombies.Views.Rooms;
using Zenject;

namespace Zaltanix.Zombies.Controllers.BaseCamps
{
    public class BaseCampController : MonoBehaviour
    {
        public BaseCampView view;
        public GameObject undergroundTile;

        [Inject] private BaseCamp _baseCamp;
        [Inject] private RoomController _roomController;
        [Inject] private RoomBuilderController _roomBuilderController;
        [Inject] private RoomSystem _roomSystem;
        [Inject] private IWarehouse<RoomModel> _rooms;

        /// <summary>
        /// Rooms found by the last CheckLayoutConnectivity; this set is stale until that method
        /// runs again.
        /// </summary>
        private readonly HashSet<RoomModel> _reachable = new HashSet<RoomModel>();
        /// <summary>
        /// Maps a room to its remembered grid cell; the entry is dropped when PlaceRoom succeeds
        /// for that room.
        /// </summary>
        private readonly Dictionary<RoomModel, Vector2> _limbo = new Dictionary<RoomModel, Vector2>();
        /// <summary>
        /// One tile object per underground cell, made on first use and reused afterwards.
        /// </summary>
        private readonly Dictionary<Vector2, GameObject> _tiles = new Dictionary<Vector2, GameObject>();

        public BaseCampView View => view;

        private void Start()
        {
            view.UpdateView(_baseCamp);
        }

        public RoomView GetRoomInBaseById(string roomId)
        {
            return _roomController.FindView(View.Model.GetRoomById(roomId));
        }

        public RoomModel GetRoom(BaseCamp baseCamp, int x, int y)
        {
            return baseCamp.GetRoom(x, y);
        }

        /// <summary>
        /// Hands the cell, template id and main improvement to the room system; no placement or
        /// view work is done here.
        /// </summary>
        public void CreateRoom(BaseCamp baseCamp, RoomStaticModel template, int x, int y, RoomImprovement mainImprovement)
        {
            _roomSystem.Create(x, y, template.id, mainImprovement);
        }

        /// <summary>
        /// Places the builder's placeholder room at the cell at once, then asks the room system for
        /// the real room. When creation returns null, the placeholder and its view are removed and
        /// the underground tiles under its footprint are shown again.
        /// </summary>
        public void CreateRoom(BaseCamp baseCamp, RoomStaticModel template, Vector2 gridPosition)
        {
            RoomModel placeholder = _roomBuilderController.view.Model.room;
            PlaceRoom(baseCamp, placeholder, gridPosition, true);
            if (_roomSystem.Create((int)gridPosition.x, (int)gridPosition.y, template.id) == null)
            {
                RemoveRoom(baseCamp, placeholder, true);
                ShowUndergroundTile(baseCamp, gridPosition, placeholder.Width, placeholder.Height);
            }
        }

        /// <summary>
        /// Returns false and changes nothing when the room doesn't fit. On success the room's X and
        /// Y are set before AddRoom, and the room leaves limbo. An existing view is moved and
        /// refreshed; a view is created only when definitive, so a non-definitive placement of an
        /// unshown room updates only the model.
        /// </summary>
        public bool PlaceRoom(BaseCamp baseCamp, RoomModel room, int x, int y, bool definitive)
        {
            if (!FitsIn(baseCamp, room, new Vector2(x, y)))
                return false;

            room.X = x;
            room.Y = y;
            baseCamp.AddRoom(room);
            _limbo.Remove(room);
            RoomView roomView = _roomController.FindView(room);
            if (roomView == null && definitive)
                roomView = _roomController.Show(room, View.transform);
            if (roomView != null)
            {
                // The view keeps its own z; only x and y follow the cell.
                roomView.transform.position = CellPosition(x, y, roomView.transform.position.z);
                roomView.RefreshSectors();
                roomView.RefreshImprovements();
            }

            return true;
        }

        public bool PlaceRoom(BaseCamp baseCamp, RoomModel room, Vector2 gridPosition, bool definitive)
        {
            return PlaceRoom(baseCamp, room, (int)gridPosition.x, (int)gridPosition.y, definitive);
        }

        /// <summary>
        /// With definitive false the view is kept, so the room can be placed again later; true also
        /// frees the view.
        /// </summary>
        public void RemoveRoom(BaseCamp baseCamp, RoomModel room, bool definitive)
        {
            baseCamp.RemoveRoom(room);
            if (definitive)
                _roomController.FreeView(room);
        }

        public void RemoveRoom(BaseCamp baseCamp, int x, int y, bool definitive)
        {
            RoomModel room = baseCamp.GetRoom(x, y);
            if (room != null)
                RemoveRoom(baseCamp, room, definitive);
        }

        /// <summary>
        /// Every cell of the room's footprint must lie inside the camp and be empty or held by this
        /// same room, which lets a room be placed over its own cells again. For example, a 2-wide
        /// room at (3, 0) in a 4-wide camp tests x = 3 and x = 4, and 4 is out of bounds.
        /// </summary>
        public bool FitsIn(BaseCamp baseCamp, RoomModel room, Vector2 gridPosition)
        {
            for (int x = (int)gridPosition.x; x < gridPosition.x + room.Width; x++)
            {
                for (int y = (int)gridPosition.y; y < gridPosition.y + room.Height; y++)
                {
                    RoomModel other = baseCamp.GetRoom(x, y);
                    if (x < 0 || y < 0 || x >= baseCamp.Width || y >= baseCamp.Height || other != null && other != room)
                        return false;
                }
            }

            return true;
        }

        public bool CheckRoomFoundations(BaseCamp baseCamp, BuildingStaticModel template, int x, int y)
        {
            RoomModel room = baseCamp.GetRoom(x, y);
            // True when a room occupies (x, y) and either it starts below ground level or every
            // cell in the row under its bottom edge holds some room; an empty cell gives false.
            return room != null && (room.Y < baseCamp.GroundLevel || Enumerable.Range(room.X, room.Width).All(i => baseCamp.GetRoom(i, room.Y - 1) != null));
        }

        public bool CheckRoomFoundations(BaseCamp baseCamp, BuildingStaticModel template, Vector2 gridPosition)
        {
            return CheckRoomFoundations(baseCamp, template, (int)gridPosition.x, (int)gridPosition.y);
        }

        /// <summary>
        /// Breadth-first search seeded with every room whose top edge reaches ground level (Y +
        /// Height &gt;= GroundLevel), spreading to rooms that touch a side.
        /// </summary>
        public void CheckLayoutConnectivity(BaseCamp baseCamp)
        {
            _reachable.Clear();
            var pending = new Queue<RoomModel>(baseCamp.Where(room => room.Y + room.Height >= baseCamp.GroundLevel));
            while (pending.Count > 0)
            {
                RoomModel room = pending.Dequeue();
                // Add fails for a room already reached, which also covers a room that was queued
                // more than once.
                if (!_reachable.Add(room))
                    continue;
                for (int x = room.X - 1; x <= room.X + room.Width; x++)
                {
                    for (int y = room.Y - 1; y <= room.Y + room.Height; y++)
                    {
                        // A cell counts when it shares a column or a row with the room. The ring
                        // around the room is scanned but its four diagonal corners are skipped, so
                        // rooms touching only at a corner are not linked.
                        bool inside = x >= room.X && x < room.X + room.Width || y >= room.Y && y < room.Y + room.Height;
                        RoomModel neighbour = baseCamp.GetRoom(x, y);
                        if (inside && neighbour != null && !_reachable.Contains(neighbour))
                            pending.Enqueue(neighbour);
                    }
                }
            }
        }

        public bool CanBeReached(BaseCamp baseCamp, RoomModel room)
        {
            return _reachable.Contains(room);
        }

        public void PutRoomInLimbo(BaseCamp baseCamp, string roomId, Vector2 gridPosition)
        {
            RoomModel room = _rooms.Find(roomId);
            // Only the cell is remembered here; the room's own X and Y are left as they are when
            // it is added to the camp.
            _limbo[room] = gridPosition;
            baseCamp.AddRoom(room);
        }

        public IEnumerable<KeyValuePair<RoomModel, Vector2>> GetLimbo(BaseCamp baseCamp)
        {
            // Returns a copy, so callers can place rooms from it while PlaceRoom removes entries.
            return _limbo.ToList();
        }

        public RoomModel GetRoomFromLimbo(BaseCamp baseCamp, Vector2 gridPosition)
        {
            // Needs an exact Vector2 match; the result is null when no limbo room is remembered at
            // that cell.
            return _limbo.FirstOrDefault(pair => pair.Value == gridPosition).Key;
        }

        public void RefreshExteriorWalls(BaseCamp baseCamp)
        {
            foreach (RoomModel wall in baseCamp.OfType<ExteriorWall>())
                (_roomController.FindView(wall) as ExteriorWallView)?.UpdateWalls();
        }

        public void RefreshBaseProps(BaseCamp baseCamp)
        {
            RefreshExteriorWalls(baseCamp);
            // Covers the whole area below ground: columns 0 up to Width and rows 0 up to
            // GroundLevel.
            ShowUndergroundTile(baseCamp, 0, 0, baseCamp.Width, baseCamp.GroundLevel);
        }

        public void UpdatePath()
        {
            foreach (RoomModel room in View.Model)
                _roomController.FindView(room)?.SetStaticObstaclesForDoors();
        }

        public void ShowUndergroundTile(BaseCamp baseCamp, int x, int y, int width, int height)
        {
            SetTiles(baseCamp, x, y, width, height, true);
        }

        public void ShowUndergroundTile(BaseCamp baseCamp, Vector2 gridPosition, int width, int height)
        {
            SetTiles(baseCamp, (int)gridPosition.x, (int)gridPosition.y, width, height, true);
        }

        public void HideUndergroundTile(BaseCamp baseCamp, Vector2 gridPosition, int width, int height)
        {
            SetTiles(baseCamp, (int)gridPosition.x, (int)gridPosition.y, width, height, false);
        }

        private void SetTiles(BaseCamp baseCamp, int x, int y, int width, int height, bool show)
        {
            // The area is clipped to the camp width and to rows under GroundLevel, so cells above
            // ground never get a tile. For example, x = -1 with width 3 covers columns 0 and 1.
            for (int i = Mathf.Max(x, 0); i < Mathf.Min(x + width, baseCamp.Width); i++)
            {
                for (int j = Mathf.Max(y, 0); j < Mathf.Min(y + height, baseCamp.GroundLevel); j++)
                {
                    var cell = new Vector2(i, j);
                    if (!_tiles.TryGetValue(cell, out GameObject tile))
                        _tiles[cell] = tile = Instantiate(undergroundTile, CellPosition(i, j, 0), Quaternion.identity, transform);
                    // A tile is visible only when showing and its cell has no room. Hiding
                    // deactivates the tile but keeps it in _tiles for reuse.
                    tile.SetActive(show && baseCamp.GetRoom(i, j) == null);
                }
            }
        }

        public Vector3 CellPosition(int x, int y, float z)
        {
            // The world position comes from the view's mouseToGrid and is moved right by half a
            // cell width; z is then replaced by the caller's value.
            Vector3 position = View.mouseToGrid.ConvertToWorldPosition(x, y) + Vector3.right * View.mouseToGrid.cellWidth / 2;
            position.z = z;
            return position;
        }
    }
}
