// Stand-in for Zenject's Context (Zenject package, not served here): a container and the installers that fill it.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public abstract class Context : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        public abstract DiContainer Container { get; }

        public bool IsInstalled { get; private set; }

        protected void InstallBindings()
        {
            IsInstalled = true;
            foreach (MonoInstaller installer in Installers)
            {
                installer.Container = Container;
                Container.Inject(installer);
                installer.InstallBindings();
            }

            foreach (ScriptableObjectInstaller installer in ScriptableObjectInstallers)
            {
                installer.Container = Container;
                Container.Inject(installer);
                installer.InstallBindings();
            }

            Container.ResolveRoots();
        }
    }
}
