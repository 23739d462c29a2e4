/*
 * A class with no members, bound as a single instance by MenusInstaller.
 */
namespace Zaltanix.Zombies
{
    public class Kernel
    {
    }
}
