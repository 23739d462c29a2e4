/*
 * Sets up the relationships between the injected player and rival factions and then completes.
 * Each faction treats the other as an enemy and itself as a friend.
 */
using Zaltanix.Zombies.Systems;
using zaltanix.taskmanager;
using Zenject;
using Zaltanix.Zombies.Model.Combat;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskSetupFactions : Task
    {
        [Inject] private FactionsSystem _factionsSystem;
        [Inject(Id = "player")] private Faction _playerFaction;
        [Inject(Id = "rival")] private Faction _rivalFaction;

        protected override void DoStart()
        {
            // Relationships are written per direction, so player→rival and rival→player are each
            // set explicitly.
            _factionsSystem.SetRelationship(_playerFaction, _rivalFaction, FactionsSystem.ERelationship.Enemy);
            _factionsSystem.SetRelationship(_rivalFaction, _playerFaction, FactionsSystem.ERelationship.Enemy);
            // Each faction is also given a Friend relationship with itself.
            _factionsSystem.SetRelationship(_playerFaction, _playerFaction, FactionsSystem.ERelationship.Friend);
            _factionsSystem.SetRelationship(_rivalFaction, _rivalFaction, FactionsSystem.ERelationship.Friend);

            Complete();
        }
    }
}
