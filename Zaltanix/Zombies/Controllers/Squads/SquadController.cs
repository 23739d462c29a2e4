/*
 * Declares NodePivotDescriptor, a pair of node and pivot indices that both start at -1. It also
 * declares SquadController, a class with no members that SkillController receives by injection.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Collections;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.General.Activities;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Skills;
using Zaltanix.Zombies.Math;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Sectors;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Model.Spots;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Views;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Squads;
using UnityEngine;
using Zenject;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Model.Enemies.Sectors;
using Zaltanix.Zombies.Controllers.BaseCamps;
using UnityEngine.Rendering;
using Zaltanix.Frameworks.Utils;
using Zaltanix.Zombies.Model.Rooms.Connections;
using Zaltanix.Zombies.Model.Rooms.Doors;

namespace Zaltanix.Zombies.Controllers.Squads
{
    /// <summary>
    /// Holds a node index and a pivot index as public mutable fields.
    /// </summary>
    public class NodePivotDescriptor
    {
        public int nodeIndex;
        public int pivotIndex;

        /// <summary>
        /// Starting at -1 keeps a fresh descriptor apart from any real zero-based index, since 0 is
        /// itself a valid index.
        /// </summary>
        public NodePivotDescriptor()
        {
            nodeIndex = -1;
            pivotIndex = -1;
        }
    }

    /// <summary>
    /// No members; other controllers take it as an injected dependency.
    /// </summary>
    public class SquadController
    {
    }
}
