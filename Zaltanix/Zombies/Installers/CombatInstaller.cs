/*
 * Binds the two factions and the combat systems as single instances, along with the bullet pool,
 * the effect system and the entity info controller that Main assigns to this installer's fields
 * before the context runs.
 */
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Systems.Tutorial;
using Zaltanix.Zombies.Utils.Data;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class CombatInstaller : MonoInstaller
    {
        public PoolByType bullets;
        public OneShotFXSystem oneShotFXSystem;
        public BattleEntityInfoController battleEntityInfoController;

        public override void InstallBindings()
        {
            // These are two separate Faction objects, told apart only by the player and rival ids.
            Container.Bind<Faction>().WithId("player").FromInstance(new Faction());
            Container.Bind<Faction>().WithId("rival").FromInstance(new Faction());
            Container.Bind<FactionsSystem>().AsSingle();
            Container.Bind<TutorialSystem>().AsSingle();
            Container.Bind<SkillSystem>().AsSingle();
            Container.Bind<PoolByType>().WithId("bullets").FromInstance(bullets);
            Container.Bind<OneShotFXSystem>().FromInstance(oneShotFXSystem);
            Container.Bind<BattleEntityInfoController>().FromInstance(battleEntityInfoController);
        }
    }
}
