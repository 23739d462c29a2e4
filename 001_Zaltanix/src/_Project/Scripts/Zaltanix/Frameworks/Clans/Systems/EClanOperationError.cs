namespace Zaltanix.Frameworks.Clans.Systems
{
    public enum EClanOperationError
    {
        NONE,
        NAME_TOO_SHORT,
        SERVER_ERROR
    }
}
