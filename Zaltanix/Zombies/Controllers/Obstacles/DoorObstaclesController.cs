/*
 * Empty class with no members, state or behaviour.
 */
namespace Zaltanix.Zombies.Controllers.Obstacles
{
    public class DoorObstaclesController
    {
    }
}
