/*
 * Empty class with no members, state or behaviour.
 */
namespace Zaltanix.Zombies.Controllers.Pathfinder
{
    public class PathfinderController
    {
    }
}
