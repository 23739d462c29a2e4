/*
 * Defines a current time value exposed as a single int property.
 */
namespace Zaltanix.Core.Game.Utils
{
    public interface ITimeProvider
    {
        int Time { get; }
    }
}
