// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine, not rebuilt). Scene files are not written:
// loading a scene makes an empty scene of that name on the next frame; a Single load first destroys every object
// not kept with DontDestroyOnLoad, and sceneLoaded lets the host fill the scene as Unity's scene data would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly List<Scene> Loaded = new List<Scene>();
        private static Scene _active;
        private static int _nextHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            if (_active.handle == 0)
                _active = Create("Main");
            return _active;
        }

        public static Scene GetSceneByName(string name) => Loaded.LastOrDefault(s => s.name == name);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Scene scene = Open(sceneName, mode);
            sceneLoaded?.Invoke(scene, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int frame = Time.frameCount;
            bool loaded = false;
            var operation = new AsyncOperation();
            operation.doneWhen = () =>
            {
                if (!loaded && Time.frameCount > frame)
                {
                    loaded = true;
                    LoadScene(sceneName, mode);
                }

                return loaded;
            };
            return operation;
        }

        private static Scene Open(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in EngineLoop.AllGameObjects().Where(g => g.transform.parent == null && !g.dontDestroyOnLoad))
                    EngineLoop.DestroyNow(go);
                Loaded.Clear();
            }

            Scene scene = Create(sceneName);
            if (mode == LoadSceneMode.Single)
                _active = scene;
            return scene;
        }

        private static Scene Create(string sceneName)
        {
            var scene = new Scene { handle = ++_nextHandle, name = sceneName };
            Loaded.Add(scene);
            return scene;
        }

        internal static void Reset()
        {
            Loaded.Clear();
            _active = default;
            sceneLoaded = null;
        }
    }
}
