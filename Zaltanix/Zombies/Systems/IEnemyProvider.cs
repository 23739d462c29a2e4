/*
 * An interface that declares no members of any kind.
 */
namespace Zaltanix.Zombies.Systems
{
    public interface IEnemyProvider
    {
    }
}
