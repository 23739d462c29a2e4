/*
 * Wraps squad data; CharactersCount is the length of its characterIds array.
 */
namespace Zaltanix.Zombies.Model.Squads
{
    public class Squad
    {
        private readonly SquadDynamicModel _data;

        public Squad(SquadDynamicModel data)
        {
            _data = data;
        }

        public int CharactersCount => _data.characterIds.Length;
    }
}
