/*
 * Static level data: the chapter string it names and its order.
 */
namespace Zaltanix.Zombies.Model.PvE
{
    public class LevelStaticModel
    {
        public string chapter;
        public int order;
    }
}
