/*
 * Clan operation results. ClanSystem reports NONE when a clan is created and SERVER_ERROR from the
 * call's second handler.
 */
namespace Zaltanix.Frameworks.Clans.Systems
{
    public enum EClanOperationError
    {
        NONE,
        SERVER_ERROR
    }
}
