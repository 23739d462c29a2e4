/*
 * Declares ISeason as an interface with no members, so any class can implement it.
 */
namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public interface ISeason
    {
    }
}
