/*
 * Static chapter data holding only an integer order value.
 */
namespace Zaltanix.Zombies.Model.PvE
{
    public class ChapterStaticModel
    {
        public int order;
    }
}
