/*
 * Item template, identified only by its id.
 */
namespace zaltanix.corebase.models
{
    public class ItemStaticModel
    {
        public string id;
    }
}
