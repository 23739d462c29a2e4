/*
 * Holds a resource id and an array of costs that starts empty.
 */
namespace Zaltanix.Zombies.Model.Characters
{
    public class Leveling
    {
        public string resource;
        public int[] cost = new int[0];
    }
}
