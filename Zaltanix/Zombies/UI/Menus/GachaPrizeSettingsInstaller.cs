/*
 * Zenject installer asset that binds its serialized GachaPrizeSettings as a single instance. It
 * also binds GachaPrizeFXController as a single instance under its own type and all its
 * interfaces, so the controller's injected settings come from this asset.
 */
using Zaltanix.Zombies.Settings;
using Zaltanix.Zombies.Utils.Pool;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    [CreateAssetMenu(fileName = "GachaPrizeSettings", menuName = "Installers/GachaPrizeSettings")]
    public class GachaPrizeSettingsInstaller : ScriptableObjectInstaller<GachaPrizeSettingsInstaller>
    {
        [ SerializeField ] GachaPrizeSettings       _settings;

        public override void InstallBindings()
        {
            Container.BindInstance<GachaPrizeSettings>(_settings).AsSingle();
            Container.BindAllInterfacesAndSelf<GachaPrizeFXController>().To<GachaPrizeFXController>().AsSingle();
        }
    }
}
