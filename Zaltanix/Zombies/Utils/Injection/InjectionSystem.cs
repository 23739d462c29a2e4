/*
 * Re-exposes, under this namespace, the Zenject DiContainer held by
 * zaltanix.injection.InjectionSystem, read on each access.
 */
using Zenject;

namespace Zaltanix.Zombies.Utils.Injection
{
    public static class InjectionSystem
    {
        public static DiContainer Zenject => zaltanix.injection.InjectionSystem.Zenject;
    }
}
