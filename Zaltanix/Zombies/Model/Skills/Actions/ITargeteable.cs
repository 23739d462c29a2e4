/*
 * Describes something that can be targeted: its health and status-effect logic, faction, world
 * position, AI controller and whether it is visible.
 */
using UnityEngine;
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Utils.Behaviours;

namespace Zaltanix.Zombies.Model.Skills.Actions
{
    public interface ITargeteable
    {
        Health Health { get; }
        StatusEffectLogic StatusEffect { get; }
        Faction Faction { get; }
        Vector3 Position { get; }
        AIEntityController AiController { get; }
        bool IsVisible { get; }
    }
}
