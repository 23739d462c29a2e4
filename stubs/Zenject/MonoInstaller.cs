// Stand-in for Zenject's MonoInstaller (Zenject package, not served here): a scene component that adds bindings.
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        protected internal DiContainer Container { get; internal set; }

        public virtual void InstallBindings()
        {
        }
    }
}
