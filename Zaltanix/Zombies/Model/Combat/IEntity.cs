/*
 * Shape shared by combat entities: settable health, capacity, level, faction, and a health-change
 * subscription whose IDisposable ends it.
 */
using System;

namespace Zaltanix.Zombies.Model.Combat
{
    public interface IEntity
    {
        float HealthPoints { get; set; }
        float HealthPointsCapacity { get; }
        int Level { get; }
        Faction Faction { get; }

        IDisposable SubscribeToHealth(Action<float> onHealthChanged);
    }
}
