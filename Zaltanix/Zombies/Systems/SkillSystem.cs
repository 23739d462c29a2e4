/*
 * Finds the scene views that belong to a room and hands them back as ITargeteable targets. Each
 * method fetches every active view of one kind from the scene, then keeps only those whose model
 * is in the matching list of the room model.
 */
using System.Collections.Generic;
using System.Linq;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Rooms.Improvements;

namespace Zaltanix.Zombies.Systems
{
    public class SkillSystem
    {
        public IEnumerable<ITargeteable> FindCharactersInRoom(RoomModel room)
        {
            // The scene search runs on each call, but the Where filter is lazy, so room.Characters
            // is checked only when the result is enumerated.
            return UnityEngine.Object.FindObjectsOfType<CharacterView>().Where(view => room.Characters.Contains(view.Model));
        }

        public IEnumerable<ITargeteable> FindDefensesInRoom(RoomModel room)
        {
            // Same pattern as above, matched against room.Improvements instead of room.Characters.
            return UnityEngine.Object.FindObjectsOfType<RoomImprovementView>().Where(view => room.Improvements.Contains(view.Model));
        }
    }
}
