using Zaltanix.Core.Game.Audio;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Utils.Data;
using zaltanix.ui;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class GameInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<MessageBus>().AsSingle();
            Container.Bind<AudioSystem>().AsSingle();
            Container.Bind<MenuProvider>().AsSingle();
            Container.Bind<IconManager>().AsSingle();
        }
    }
}
