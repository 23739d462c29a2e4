/*
 * Empty class, so factions compare by reference, including as FactionsSystem dictionary keys.
 */
namespace Zaltanix.Zombies.Model.Combat
{
    public class Faction
    {
    }
}
