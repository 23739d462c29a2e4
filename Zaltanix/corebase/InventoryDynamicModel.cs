/*
 * Saved inventory: its id, template id and the ids of the items it holds.
 */
namespace zaltanix.corebase
{
    public class InventoryDynamicModel
    {
        public string id;
        public string templateId;
        public string[] items = new string[ 0 ];
    }
}
