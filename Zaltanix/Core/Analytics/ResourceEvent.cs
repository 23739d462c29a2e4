/*
 * Records a resource movement: a SINK or Prize type, an amount of a named resource, and the item
 * type and id it concerns. The constructor fixes all of them.
 */
namespace Zaltanix.Core.Analytics
{
    public class ResourceEvent
    {
        public enum EType
        {
            SINK,
            Prize
        }

        public EType Type { get; private set; }
        public string ItemType { get; private set; }
        public string ItemId { get; private set; }
        public int Amount { get; private set; }
        public string Resource { get; private set; }

        public ResourceEvent( EType type, string itemType, string itemId, int amount, string resource )
        {
            Type = type;
            ItemType = itemType;
            ItemId = itemId;
            Amount = amount;
            Resource = resource;
        }

        public override string ToString()
        {
            // Prize, 50, gold, chest and c1 render as "Resource Prize 50 gold for chest:c1".
            return "Resource " + Type + " " + Amount + " " + Resource + " for " + ItemType + ":" + ItemId;
        }
    }
}
