/*
 * Applies the stored lightmaps of every PrefabLightmapData in the loaded scenes, one prefab per
 * frame, and then completes. A prefab whose MovableStatic is not in the Movable state is made
 * movable before Apply and made static again afterwards. A prefab that is already movable, or has
 * no MovableStatic, is applied directly.
 */
using Zaltanix.Zombies.Lightmaping;
using Zaltanix.Zombies.Utils.Behaviours;
using zaltanix.taskmanager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Tasks
{
	public class TaskLoadPrefabLightmaps : Task
	{
		protected override void DoStart()
		{
			StartCoroutine(ApplyLightmaps());
		}

		protected virtual IEnumerator ApplyLightmaps()
		{
			var prefabs = Object.FindObjectsOfType<PrefabLightmapData>();
			foreach (var prefab in prefabs)
			{
				var movable = prefab.GetComponent<MovableStatic>();
				if (movable != null)
				{
					if (movable.State == MovableStatic.EState.Movable)
					{
						prefab.Apply();
					}
					else
					{
						// The prefab is made movable only for the Apply call, so it returns to its
						// static state afterwards.
						movable.MakeMovable();
						prefab.Apply();
						movable.MakeStatic();
					}
				}
				else
				{
					prefab.Apply();
				}

				// Yielding here spreads the work so each prefab is applied on its own frame.
				yield return null;
			}

			Complete();
		}
	}
}
