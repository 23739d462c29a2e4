// Stand-in for Zenject's SceneContext (Zenject package, not served here). On Awake it runs its installers into a
// child of the project container and injects every object of its scene, before their own Awake when it is the
// first object of the scene; the bound IInitializables run on its Start.
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : Context
    {
        private DiContainer _container;

        public override DiContainer Container => _container ?? (_container = ProjectContext.Instance.Container.CreateSubContainer());

        private void Awake()
        {
            ProjectContext.Instance.EnsureIsInitialized();
            InstallBindings();
            foreach (GameObject root in gameObject.scene.GetRootGameObjects().Where(r => !r.GetComponent<ProjectContext>()))
                Container.InjectGameObject(root);
        }

        private void Start()
        {
            Container.InitializeAll();
        }
    }
}
