/*
 * Immutable pair of a character id and a production boost factor, both fixed at construction.
 */
namespace zaltanix.buildings
{
    public class Worker
    {
        public readonly string characterId;
        public readonly float productionBoostFactor;

        public Worker( string characterId, float productionBoostFactor )
        {
            this.characterId = characterId;
            this.productionBoostFactor = productionBoostFactor;
        }
    }
}
