// Stand-in for Zenject's ScriptableObjectInstaller (Zenject package, not served here): an asset that adds bindings.
using UnityEngine;

namespace Zenject
{
    public class ScriptableObjectInstaller : ScriptableObject
    {
        protected internal DiContainer Container { get; internal set; }

        public virtual void InstallBindings()
        {
        }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }
}
