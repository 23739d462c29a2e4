/*
 * Loads each configured scene additively and in parallel, destroys the root objects of each loaded
 * scene, and completes once every scene has been handled. A shared counter tracks finished loads
 * across the coroutines.
 */
using zaltanix.taskmanager;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zaltanix.Zombies.Tasks
{
	public class TaskSetupLightmapping : Task
	{
		public string[] lightmappingScenes;

		private int _requiredScenesCount;
		private int _loadedScenesCount;

		protected override void DoStart()
		{
			_requiredScenesCount = lightmappingScenes.Length;
			_loadedScenesCount = 0;
			// With no scenes configured the task completes here, and the loop below has nothing to
			// start.
			if (_requiredScenesCount == 0)
			{
				Complete();
			}

			foreach (var lightmappingScene in lightmappingScenes)
			{
				StartCoroutine(LoadLevelAsyncRoutine(lightmappingScene));
			}
		}

		protected IEnumerator LoadLevelAsyncRoutine(string name)
		{
			var operation = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
			while (!operation.isDone)
			{
				// Polls the load every half second rather than every frame.
				yield return new WaitForSeconds(0.5f);
			}

			var scene = SceneManager.GetSceneByName(name);
			var rootObjects = scene.GetRootGameObjects();
			foreach (var rootObject in rootObjects)
			{
				// Only the scene's root objects are destroyed; the scene itself stays loaded.
				Object.Destroy(rootObject);
			}

			_loadedScenesCount++;
			// Whichever load finishes last calls Complete. For example, with 3 scenes the third
			// coroutine to finish raises the count to 3 and completes the task.
			if (_loadedScenesCount >= _requiredScenesCount)
			{
				Complete();
			}
		}
	}
}
