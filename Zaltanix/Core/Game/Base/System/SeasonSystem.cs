/*
 * Declares SeasonSystem as a class with no fields, properties or methods.
 */
namespace Zaltanix.Core.Game.Base.System
{
    public class SeasonSystem
    {
    }
}
