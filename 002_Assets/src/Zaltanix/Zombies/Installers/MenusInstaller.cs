using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class MenusInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
        }
    }
}
