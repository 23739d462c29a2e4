/*
 * Defines loading a Unity object of type T from a path string.
 */
namespace Zaltanix.Core.Game.AssetsProviders
{
    public interface IAssetProvider
    {
        T ProvideResourceByName< T >( string path ) where T : UnityEngine.Object;
    }
}
