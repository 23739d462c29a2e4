/*
 * Anything that exposes a Faction, so FactionsSystem can compare two of them.
 */
namespace Zaltanix.Zombies.Model.Combat
{
    public interface IFactionRelated
    {
        Faction Faction { get; }
    }
}
