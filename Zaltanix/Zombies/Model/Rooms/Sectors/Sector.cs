/*
 * A room sector identified only by the id given at construction.
 */
namespace Zaltanix.Zombies.Model.Rooms.Sectors
{
    public class Sector
    {
        public Sector(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
