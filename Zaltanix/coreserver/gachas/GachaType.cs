/*
 * Kinds of gacha prize: a character or a resource.
 */
namespace zaltanix.coreserver.gachas
{
    public enum GachaType
    {
        CHARACTER,
        RESOURCE
    }
}
