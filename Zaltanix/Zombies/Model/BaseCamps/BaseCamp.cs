/*
 * Keeps the rooms placed in the base and answers grid queries about them: which room covers a
 * cell, which room has a given id, and whether a cell can be reached. Each lookup scans the rooms
 * in the order they were added and returns the first match or null. Enumeration walks a snapshot
 * copy, so callers may add or remove rooms while iterating.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Rooms;

namespace Zaltanix.Zombies.Model.BaseCamps
{
    // The player's base: a grid of Width x Height cells below GroundLevel's row, holding the rooms placed in it.
    public class BaseCamp : IEnumerable<RoomModel>
    {
        private readonly List<RoomModel> _rooms = new List<RoomModel>();

        public BaseCamp(int width, int height, int groundLevel)
        {
            Width = width;
            Height = height;
            GroundLevel = groundLevel;
        }

        public int Width { get; }
        public int Height { get; }
        public int GroundLevel { get; }
        public List<Character> Characters { get; } = new List<Character>();

        public void AddRoom(RoomModel room)
        {
            // Adding a room already present is ignored, so each room appears at most once.
            if (!_rooms.Contains(room))
                _rooms.Add(room);
        }

        public void RemoveRoom(RoomModel room)
        {
            _rooms.Remove(room);
        }

        public RoomModel GetRoom(int x, int y)
        {
            // Footprints are half-open: a room at X=2 with Width=3 covers x=2, 3 and 4 but not 5.
            // Where rooms overlap, the earliest added wins.
            return _rooms.FirstOrDefault(r => x >= r.X && x < r.X + r.Width && y >= r.Y && y < r.Y + r.Height);
        }

        public RoomModel GetRoom(Vector2 gridPosition)
        {
            // The float-to-int cast truncates toward zero, so 2.9 becomes 2 and -0.5 becomes 0.
            return GetRoom((int)gridPosition.x, (int)gridPosition.y);
        }

        public RoomModel GetRoomById(string roomId)
        {
            return _rooms.FirstOrDefault(r => r.Id == roomId);
        }

        // A cell can be reached from the surface row or from a room next to it.
        public bool IsReachable(int x, int y)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Height)
                return false;
            // Only the four side neighbours are checked. A room covering the cell itself does not
            // make it reachable unless it is on the ground row or borders another room.
            return y == GroundLevel || GetRoom(x - 1, y) != null || GetRoom(x + 1, y) != null || GetRoom(x, y - 1) != null || GetRoom(x, y + 1) != null;
        }

        public IEnumerator<RoomModel> GetEnumerator()
        {
            // Enumerating a copy keeps AddRoom and RemoveRoom from breaking a loop that is in
            // progress.
            return _rooms.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
