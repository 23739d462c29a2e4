/*
 * Saved item state: id, template id and quantity.
 */
namespace zaltanix.corebase.models
{
    public class ItemDynamicModel
    {
        public string id;
        public string templateId;
        public int quantity;
    }
}
