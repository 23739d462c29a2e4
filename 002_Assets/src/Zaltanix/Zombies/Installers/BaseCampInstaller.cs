using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class BaseCampInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
        }
    }
}
