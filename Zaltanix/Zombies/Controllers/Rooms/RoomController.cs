/*
 * Manages pooled room views, grouped by room template id. Show takes a view from the pool for the
 * room's template. FindView and FreeView look up that pool and then match the room Id inside it.
 * The highlight methods share _highligtedRoom, and each call switches the previously tracked view
 * off before acting. The rest asks the buildings controller whether the next level can be built,
 * forwards faction relation queries to the injected FactionsSystem, and builds test templates and
 * dynamic models.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Collections;
using Zaltanix.Zombies.Controllers.Obstacles;
using Zaltanix.Zombies.Model;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;
using Zaltanix.Zombies.Views;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using System.Linq;
using Zaltanix.Zombies.Model.Rooms.Sectors;
using Zaltanix.Zombies.Controllers.General.Activities;
using Zaltanix.Core.Model.Constructors;
using Zaltanix.Zombies.Controllers.General;
using UnityEngine.EventSystems;
using UI;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Model.Spots;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using zaltanix.buildings;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using zaltanix.activities;
using Zaltanix.Game;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Systems;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Rooms
{
    public class RoomController : PooledByTypeController
    {
        #region Inner_References

        /// <summary>
        /// Controller for the sectors
        /// </summary>
        [Inject]
        protected SectorController SectorController;

        /// <summary>
        /// Controller for the obstacles
        /// </summary>
        [Inject]
        public DoorObstaclesController DoorObstaclesController;
        
        [Inject] protected BuildingsController _buildingsController;

        [Inject] protected GameStaticModel _gameStaticModel;

        [Inject] protected IWarehouse<RoomImprovement> _roomImprovementsWarehouse;
        
        [Inject] private RoomImprovementsController _roomImprovementController;

        [Inject(Id = "player")]
        private Faction _playerFaction;

        #endregion


        #region Public_Function

        /// <summary>
        /// Last value passed to UpdateTime.
        /// </summary>
        public int time;

        /// <summary>
        /// Looks a room up by Id alone, without its template, so every pool in Pools is scanned in
        /// order and the first matching view wins; it then defers to the RoomModel overload. With
        /// no match, the old highlight is still switched off and nothing new is highlighted.
        /// </summary>
        public void Highlight(string id, bool toggle)
        {
            if (_highligtedRoom != null)
            {
                _highligtedRoom.ToggleHighlight(false);
            }

            RoomView view = null;
            foreach (PoolByTypeNode node in Pools)
            {
                view = node.Pool.Find<RoomModel, RoomView>(viewModel => viewModel.Id == id);
                if (view != null)
                {
                    break;
                }
            }

            if (view != null)
            {
                Highlight(view.Model, toggle);
            }
        }

        /// <summary>
        /// Finds the view in the pool for the room's template. A toggle of false turns that room
        /// off; a null room only switches the previous highlight off.
        /// </summary>
        public void Highlight(RoomModel room, bool toggle)
        {
            if (_highligtedRoom != null)
            {
                _highligtedRoom.ToggleHighlight(false);
            }

            if (room == null)	return;

            RoomView view = FindView(room);

            if (view != null)
            {
                view.ToggleHighlight(toggle);
                // Only a view that was turned on is remembered, so the next call knows which one
                // to switch off.
                _highligtedRoom = toggle ? view : null;
            }
        }

        /// <summary>
        /// The reference is kept, so a later Highlight call toggles the same view off once more.
        /// </summary>
        public void DisableHighlight()
        {
            if (_highligtedRoom != null)
            {
                _highligtedRoom.ToggleHighlight(false);
            }
        }
        
        /// <summary>
        /// Asks the pooled-by-type base for a view from the pool keyed by the template id, moves it
        /// under parent and names its GameObject after the room Id. Logs an error and returns null
        /// when no view is supplied; the cast gives null if the view is not a RoomView.
        /// </summary>
        public RoomView Show(RoomModel room, Transform parent)
        {
            IUpdatableView updatableView = base.Show(room.Template.id, room);
            if (updatableView == null)
            {
                Debug.LogError("Unable to find a view for room " + room.Template.id);
                return null;
            }

            updatableView.GameObject.transform.SetParent(parent);
            updatableView.GameObject.name = room.Id;
            RoomView view = updatableView as RoomView;
            
            return view;
        }

        /// <summary>
        /// Returns a room view from its room data
        /// </summary>
        public RoomView FindView(RoomModel room)
        {
            // Two-step lookup: pool by template id, then view by room Id; null if either step
            // fails.
            GenericPooledController pool = FindPool(room.Template.id);
            if (pool != null)
            {
                return pool.Find<RoomModel, RoomView>(viewModel => viewModel.Id == room.Id);
            }

            return null;
        }
        
        /// <summary>
        /// Frees the view of a room, returning whether it was found
        /// </summary>
        public bool FreeView(RoomModel room)
        {
            // Same two-step lookup as FindView, but answers false instead of null when the
            // template has no pool or the room has no live view.
            var pool = FindPool(room.Template.id);
            if (pool == null)
            {
                return false;
            }

            var view = pool.Find<RoomModel, RoomView>(viewModel => viewModel.Id == room.Id);
            if (view == null)
            {
                return false;
            }

            pool.FreeView(view);
            return true;
        }

        /// <summary>
        /// Prepares a placed room for editing: the view becomes movable, its static obstacles are
        /// released and each improvement view is handed back to the improvements controller.
        /// </summary>
        public void SetViewAsEditable(RoomView view)
        {
            view.MakeMovable();
            view.FreeAllStaticObstacles();
            for (int i = 0; i < view.RoomImprovementViews.Count; i++)
            {
                _roomImprovementController.FreeView(view.RoomImprovementViews[i]);
            }
        }

        
        /// <summary>
        /// Test template whose id joins the inputs, e.g. ("a","lab",2,3) gives
        /// "a_test_room_lab_2_3", with a fixed list of five improvement ids; width and height only
        /// shape the id.
        /// </summary>
        public RoomStaticModel CreateRoomTemplate(string id,string type,int width,int height)
        {
            var room = new RoomStaticModel()
            {
                id = id + "_test_room_" + type + "_" + width + "_" + height,
                improvements = new[] {"improv_01", "improv_02", "improv_03", "improv_04","improv_05"}
            };

            return room;
        }

        /// <summary>
        /// Test dynamic model placed at 0,0 with the id suffixed by "_dm_test_room".
        /// </summary>
        public RoomDynamicModel CreateRoomDynamicModel(string id,int productionLevel,int defenseLevel)
        {
            var dynamicRoom = new RoomDynamicModel()
            {
                id = id + "_dm_test_room",
                x = 0,
                y = 0
            };

            return dynamicRoom;
        }
        
        /// <summary>
        /// An upgrade needs the building's template to be buildable at Level + 1 by both the level
        /// rule and the resource rule; both checks are evaluated before they are combined.
        /// </summary>
        public bool CanBeUpgraded(RoomModel room)
        {
            bool canBeUpgradedLevel =
                _buildingsController.CanBeBuiltByLevel(room.Building.Template.id, room.Level + 1);
            bool canBeUpgradedResources =
                _buildingsController.CanBeBuiltByResources(room.Building.Template.id, room.Level + 1);
            return canBeUpgradedLevel && canBeUpgradedResources;
        }

        /// <summary>
        /// Virtual, so subclasses may override what happens on a time update.
        /// </summary>
        public virtual void UpdateTime(int time)
        {
            this.time = time;
        }

        /// <summary>
        /// IsFriend, IsNeutral and IsEnemy pass the room and the other party to FactionsSystem
        /// unchanged.
        /// </summary>
        public bool IsFriend(RoomModel model, IFactionRelated other)
        {
            return _factionsSystem.IsFriend(model, other);
        }

        public bool IsNeutral(RoomModel model, IFactionRelated other)
        {
            return _factionsSystem.IsNeutral(model, other);
        }

        public bool IsEnemy(RoomModel model, IFactionRelated other)
        {
            return _factionsSystem.IsEnemy(model, other);
        }

        #endregion

        #region Private_Members

        /// <summary>
        /// Size of each sector
        /// </summary>
        [Header("Parameters")]
        public Vector2 SectorDimensions;

        /// <summary>
        /// Offset in Z for colliders
        /// </summary>
        public float ColliderZOffset;

        /// <summary>
        /// The room view currently shown highlighted, or null; set only by Highlight(RoomModel,
        /// bool).
        /// </summary>
        private RoomView _highligtedRoom;
        
        private int _placeholderCount;
        [Inject] private FactionsSystem _factionsSystem;

        #endregion
    }
}
