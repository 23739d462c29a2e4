/*
 * Interface for the in-app purchase system; it declares no members.
 */
namespace zaltanix.inapp
{
    public interface IInAppSystem
    {
    }
}
