/*
 * Empty subtype of IAnimated; it adds no members and only tags implementers by type.
 */
namespace Zaltanix.Zombies.UI.Animations
{
    public interface IInAnimated : IAnimated
    {
    }
}
