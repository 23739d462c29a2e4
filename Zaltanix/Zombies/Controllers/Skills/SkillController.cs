/*
 * Pooled controller for skill views, keyed by character. Initialize computes a screen scale factor
 * before the base setup runs. Show attaches the character's skill to that character's view.
 * MoveAndExecuteSkill hands the target cell and the targeting flag to the character view's AI
 * controller.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Controllers.Squads;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Skills;
using UnityEngine;
using Zenject;
using Zaltanix.Zombies.Model.Enemies.Sectors;
using Zaltanix.Zombies.Model.Enemies;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Config.Game.Databases;
using UnityEngine.UI;

namespace Zaltanix.Zombies.Controllers.Skills
{
	/// <summary>
	/// Controller for Skills
	/// </summary>
	public class SkillController : PooledController<Character, SkillView>
    {
        [Inject] protected CharactersController CharactersController;
        [Inject] protected PathfinderController PathfinderController;
        [Inject] protected SquadController SquadController;
        [Inject] protected BaseCampController BaseCampController;
        [Inject] protected RoomController RoomController;

        public CanvasScaler CanvasScaler;
        
        private Vector2 _screenScaleFactor;
        
        public override void Initialize ()
        {
            // Reference resolution divided by the current screen size, per axis: 1920x1080 on a
            // 960x540 screen gives (2,2). It is computed once here, so later resolution changes
            // are not reflected.
            _screenScaleFactor = new Vector2(CanvasScaler.referenceResolution.x/Screen.width, CanvasScaler.referenceResolution.y/Screen.height);
            base.Initialize ();
        }

        public override SkillView Show(Character model)
        {
            SkillView view = base.Show(model);
            var charView = CharactersController.FindView(model);

            // The skill is tied to the character's view found through CharactersController, not to
            // the skill view itself.
            view.Model.Skill.AssociateTo(charView);

            return view;
        }

        public void MoveAndExecuteSkill(Skill model, CharacterView charView, int moveToPosX, int moveToPosY, bool roomTargeting)
        {
            // Moving to the cell and running the skill are handed entirely to the character's AI
            // controller.
            charView.AiController.StartSkill(moveToPosX, moveToPosY, roomTargeting);
        }

        public Vector2 GetScreenScale()
        {
            return _screenScaleFactor;
        }
    }
}
