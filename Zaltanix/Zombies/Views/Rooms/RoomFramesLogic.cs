/*
 * Swaps the meshes on a room's frame MeshFilters for the set that RoomFramesController returns for
 * a template and level.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Utils.Data;
using UnityEngine;
using Zenject;

public class RoomFramesLogic : MonoBehaviour
{
	[Inject] private RoomFramesController _roomFramesController;
	public List<MeshFilter> Frames;

	/// <summary>
	/// Negative levels are clamped to 0, and a null list stops with an error. Frames are filled in
	/// order from the list. The index advances once per frame, missing ones included, but stops at
	/// the last entry, so 5 frames with 3 meshes get meshes 0, 1, 2, 2, 2.
	/// </summary>
	public void ReplaceFramesByLevel(string templateId, int level)
	{
		if (level < 0) { level = 0;}
		List<MeshFilter> meshFilterList = _roomFramesController.GetFramesByRoomType(templateId, level);

		if (meshFilterList == null)
		{
			Debug.LogError("No meshes setup for room " + templateId + " of level " + level + ". Check the RoomFramesController.");
			return;
		}

		int framesIterator = 0;
		int maxFrame = meshFilterList.Count - 1;

		for (int i = 0; i < Frames.Count; ++i)
		{
			if(Frames[i] == null)
			{
				Debug.LogError("Missing frame mesh for " + templateId);
				if (i < maxFrame)
					framesIterator++;
			}
			else
			{
				var lFrame = Frames[i];

				var newFrame = meshFilterList[framesIterator];
				if (newFrame == null)
				{
					Debug.LogError("Missing mesh filter from RoomFramesController for " + templateId + " at level " + level);
					if (i < maxFrame)
						framesIterator++;
					continue;
				}
				
				if (newFrame.sharedMesh == null)
				{
					Debug.LogError("Missing mesh from mesh by level from RoomFramesController for " + templateId + " at level " + level);
					if (i < maxFrame)
						framesIterator++;
				}
				else
				{
					lFrame.mesh = newFrame.sharedMesh;
					if (i < maxFrame)
						framesIterator++;
				}
			}
		}
	}
}
