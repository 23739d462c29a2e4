using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class RoomsInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
        }
    }
}
