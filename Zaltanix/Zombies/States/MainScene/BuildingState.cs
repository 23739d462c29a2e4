/*
 * An empty class in the main scene states namespace, with no members.
 */
namespace Zaltanix.Zombies.States.MainScene
{
    public class BuildingState
    {
    }
}
