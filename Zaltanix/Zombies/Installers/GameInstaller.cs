/*
 * Binds the game-wide services as single instances: the message bus, audio, menus, icons,
 * statistics, and the level, chapter and season warehouses.
 */
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.Statistics;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.PvE;
using Zaltanix.Zombies.Utils.Data;
using zaltanix.ui;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class GameInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // BindInterfacesTo binds only the interfaces MessageBus implements, so consumers
            // inject it through one of those interfaces and never by its class.
            Container.BindInterfacesTo<MessageBus>().AsSingle();
            Container.Bind<AudioSystem>().AsSingle();
            Container.Bind<MenuProvider>().AsSingle();
            Container.Bind<IconManager>().AsSingle();
            Container.Bind<IWarehouse<Level>>().To<Warehouse<Level>>().AsSingle();
            Container.Bind<IWarehouse<Chapter>>().To<Warehouse<Chapter>>().AsSingle();
            Container.Bind<IWarehouse<ISeason>>().To<Warehouse<ISeason>>().AsSingle();
            Container.Bind<StatisticsSystem>().AsSingle();
        }
    }
}
