/*
 * Inventory template type with no members of its own; Inventory.Init takes one as a parameter.
 */
namespace zaltanix.corebase
{
    public class InventoryStaticModel
    {
    }
}
