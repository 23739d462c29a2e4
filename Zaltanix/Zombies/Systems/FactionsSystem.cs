/*
 * Stores directed relationships between factions and answers friend, enemy and neutral queries.
 * Pairs are keyed by (from, to), so setting A to B says nothing about B to A, and any unset pair
 * reads as Neutral. Factions match by reference, since Faction defines no equality.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Combat;

namespace Zaltanix.Zombies.Systems
{
    public class FactionsSystem
    {
        public enum ERelationship
        {
            Friend,
            Enemy,
            Neutral
        }

        private readonly Dictionary<(Faction, Faction), ERelationship> _relationships = new Dictionary<(Faction, Faction), ERelationship>();

        public void SetRelationship(Faction from, Faction to, ERelationship relationship)
        {
            // Replaces any earlier relationship for the same ordered pair.
            _relationships[(from, to)] = relationship;
        }

        public bool IsFriend(Faction a, Faction b) => GetRelationship(a, b) == ERelationship.Friend;
        public bool IsEnemy(Faction a, Faction b) => GetRelationship(a, b) == ERelationship.Enemy;
        public bool IsFriend(IFactionRelated a, IFactionRelated b) => IsFriend(a.Faction, b.Faction);
        public bool IsNeutral(IFactionRelated a, IFactionRelated b) => GetRelationship(a.Faction, b.Faction) == ERelationship.Neutral;
        public bool IsEnemy(IFactionRelated a, IFactionRelated b) => IsEnemy(a.Faction, b.Faction);

        private ERelationship GetRelationship(Faction a, Faction b)
        {
            return _relationships.TryGetValue((a, b), out ERelationship relationship) ? relationship : ERelationship.Neutral;
        }
    }
}
