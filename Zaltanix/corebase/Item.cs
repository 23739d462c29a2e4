/*
 * Immutable pairing of an item's template with its saved state, both set at construction.
 */
using zaltanix.corebase.models;

namespace zaltanix.corebase
{
    public class Item
    {
        public ItemStaticModel Template { get; }
        public ItemDynamicModel Data { get; }

        public Item( ItemStaticModel template, ItemDynamicModel data )
        {
            Template = template;
            Data = data;
        }
    }
}
