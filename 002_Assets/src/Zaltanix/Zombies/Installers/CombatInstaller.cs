using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class CombatInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
        }
    }
}
