/*
 * Finds living enemies within range and runs a sight callback every frame. Initialize stores the
 * range and the callback. While looking is toggled on, Update invokes the callback each frame
 * until Clean turns looking off and drops it. GetNearestEnemies narrows the shared, nearest-first
 * FindEnemies search by improvement type and count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using Zenject;

namespace Zaltanix.Zombies.Behaviours
{
    public class SightLogic : MonoBehaviour
    {
        [Inject] private FactionsSystem _factionsSystem;

        private float _rangeOfSight;
        private Func<bool> _onSight;
        private bool _looking;

        public void Initialize(float rangeOfSight, int layerMask, Func<bool> onSight)
        {
            _rangeOfSight = rangeOfSight;
            _onSight = onSight;
        }

        public void ToggleLooking(bool looking)
        {
            _looking = looking;
        }

        public void Clean()
        {
            _looking = false;
            _onSight = null;
        }

        public List<ITargeteable> GetNearestEnemies(int count, Faction faction, ETargeteableType type)
        {
            return FindEnemies(_factionsSystem, transform.position, _rangeOfSight, faction)
                .Where(t => type == ETargeteableType.Max || (t as RoomImprovementView)?.TargeteableType == type).Take(count).ToList();
        }

        public static IEnumerable<ITargeteable> FindEnemies(FactionsSystem factions, Vector3 center, float range, Faction faction)
        {
            // Scans all active MonoBehaviours in the scene on each call. The range test is
            // inclusive, and results are ordered nearest first.
            return FindObjectsOfType<MonoBehaviour>().OfType<ITargeteable>()
                .Where(t => t.Health.IsAlive && factions.IsEnemy(faction, t.Faction) && Vector3.Distance(center, t.Position) <= range)
                .OrderBy(t => Vector3.Distance(center, t.Position));
        }

        private void Update()
        {
            if (_looking && _onSight != null)
                _onSight();
        }
    }
}
