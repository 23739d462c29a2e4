/*
 * Empty class with no members, state or behaviour.
 */
namespace Zaltanix.Zombies.Controllers.Rooms.Connections
{
    public class ConnectionController
    {
    }
}
