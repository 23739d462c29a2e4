// Stand-in for Zenject's ProjectContext (Zenject package, not served here): the container that outlives scenes.
// Unity loads it from a prefab; here Instance makes it on first use, and its installers run when the first
// SceneContext starts.
using UnityEngine;

namespace Zenject
{
    public class ProjectContext : Context
    {
        private static ProjectContext _instance;
        private readonly DiContainer _container = new DiContainer();

        public static bool HasInstance => _instance != null;

        public static ProjectContext Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("ProjectContext");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<ProjectContext>();
                    _instance.Container.DefaultParent = go.transform;
                }

                return _instance;
            }
        }

        public override DiContainer Container => _container;

        public void EnsureIsInitialized()
        {
            if (IsInstalled)
                return;
            InstallBindings();
            Container.InitializeAll();
        }

        internal static void Reset()
        {
            _instance = null;
        }
    }
}
