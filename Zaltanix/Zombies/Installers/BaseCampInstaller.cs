/*
 * Binds the base camp's controllers and pools by looking up objects that already exist in the
 * scene. Named pools are found with GameObject.Find and their component is bound under the name as
 * id. Every other controller is the instance of its type that FindObjectOfType returns, bound
 * under its own type and under all of its interfaces.
 */
using UnityEngine;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Obstacles;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Connections;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Controllers.Skills;
using Zaltanix.Zombies.Controllers.Squads;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Data;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class BaseCampInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<DoorObstaclesController>().AsSingle();
            Container.Bind<PathfinderController>().AsSingle();
            Container.Bind<SquadController>().AsSingle();
            Container.Bind<ConnectionController>().AsSingle();
            // These names match objects Main creates, and each pool is bound with its own name as
            // the id consumers inject it by.
            Container.Bind<ObjectPool>().WithId("number_displayer").FromInstance(Named<ObjectPool>("number_displayer"));
            foreach (string pool in new[] { "greenOverlayPool", "redOverlayPool", "RoomBuildingAssetPool", "exteriorWallHorizontalPool", "exteriorWallVerticalPool" })
                Container.Bind<PoolByType>().WithId(pool).FromInstance(Named<PoolByType>(pool));

            Scene<BaseCampController>();
            Scene<RoomController>();
            Scene<SectorController>();
            Scene<RoomBuildingInfoController>();
            Scene<RoomBuilderController>();
            Scene<RoomEditorController>();
            Scene<RoomInfoOverlayController>();
            Scene<RoomFramesController>();
            Scene<RoomImprovementsController>();
            Scene<RoomImprovementViewController>();
            Scene<RoomGadgetsSectorController>();
            Scene<RoomImprovementsEditorController>();
            Scene<SkillController>();
            Scene<ColorLibrary>();
            Scene<ImprovementsWidget>();
        }

        private static T Named<T>(string name)
        {
            // GameObject.Find returns only active objects, so the named object must be active when
            // the installer runs; a name that matches nothing gives null, and the GetComponent
            // call then throws.
            return GameObject.Find(name).GetComponent<T>();
        }

        private void Scene<T>() where T : Object
        {
            // FindObjectOfType returns the first active object of type T it finds, so each type is
            // expected to have a single instance in the scene.
            Container.BindInterfacesAndSelfTo<T>().FromInstance(FindObjectOfType<T>());
        }
    }
}
