/*
 * Maps room template ids to per-level lists of mesh filters that are set up in the inspector.
 * GetFramesByRoomType finds the entry for the type, clamps the level to the configured entries and
 * returns that level's filters. It logs an error and returns null when the type or that level's
 * wrapper is missing.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Zombies.Utils;
using UnityEngine;

public class RoomFramesController : MonoBehaviour
{
    /// <summary>
    /// Wraps one level's mesh filter list so it can be stored as an element of a serialized list.
    /// </summary>
    [Serializable]
    public class MeshFilterListWrapper
    {
        public List<MeshFilter> MeshFilters;
    }
    
    [Serializable]
    public class RoomFramesByType
    {
        public string RoomType;
        public List<MeshFilterListWrapper> RoomFilters;
    }

    public List<RoomFramesByType> RoomFramesByTypeList;

    public List<MeshFilter> GetFramesByRoomType(string templateId, int roomLevel)
    {
        RoomFramesByType frameList = GetFrameList(templateId);

        if (frameList == null)
        {
            Debug.LogError("Room type " + templateId + " not setup in the frames controller.");
            return null;
        }

        roomLevel = roomLevel.Clamp(0, frameList.RoomFilters.Count-1);

        MeshFilterListWrapper roomFilters = frameList.RoomFilters[roomLevel];
        
        if (roomFilters == null)
        {
            Debug.LogError("Missing mesh filters for room of type " + templateId + " in the frames controller.");
            return null;
        }

        return roomFilters.MeshFilters;
    }

    /// <summary>
    /// Linear search; the first entry whose RoomType equals the id exactly wins, and null means
    /// none.
    /// </summary>
    private RoomFramesByType GetFrameList(string templateId)
    {
        return RoomFramesByTypeList.Find(x => x.RoomType == templateId);
    }
}
