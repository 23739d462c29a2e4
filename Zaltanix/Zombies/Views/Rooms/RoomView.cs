/*
 * Presents one base-camp room on screen. Show places the room's sector views on a grid starting at
 * the room's position. It also switches on the production and defense layouts for the room's
 * level, sizes the room collider, highlight mesh and mouse grid to the room's width and height,
 * and may add a crate as the main improvement. It then settles any build in progress and shows the
 * improvement views. Callers then use the public methods to move or freeze the room, fade fog of
 * war, gather battle targets, change visibility, and drive selection and valid/invalid
 * highlighting, which is passed down to child components; Clean returns the sector and improvement
 * views to their controllers and hides the overlays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Obstacles;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Enums;
using Zaltanix.Zombies.Extensions;
using Zaltanix.Zombies.Lightmaping;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Model.Rooms.Sectors;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Systems.Rooms;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Behaviours.Rooms;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using Zaltanix.Zombies.Views.Rooms.Sectors;
using zaltanix.coreserver.controllers;
using zaltanix.corebase.user;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Views.Rooms
{
    /// <summary>
    /// Show fetches both required components without null checks, so these attributes make Unity
    /// add them. The class is its own ISelectable and IStateValidable and passes those calls on to
    /// the matching child components.
    /// </summary>
    [RequireComponent(typeof(MovableStatic))]
    [RequireComponent(typeof(SnappedDragOverGrid))]
    public class RoomView : View<RoomModel>, ISelectable, IStateValidable
    {
        [Header("Parameters")] [Range(0, 120)] public float productionUpdateTime;
        /// <summary>
        /// Show resizes this collider to cover every sector of the room and copies its center and
        /// size to HighlightMeshObject.
        /// </summary>
        [Header("References")] public BoxCollider RoomCollider;
        public GameObject HighlightMeshObject;

        /// <summary>
        /// Show sets this grid to two columns and two rows per sector. GridToGroundPosition and
        /// GridToCeilingPosition turn its cells into world positions.
        /// </summary>
        public MouseToGrid mouseToGrid;
        /// <summary>
        /// Resized together with mouseToGrid, so that its area matches the grid's columns times
        /// cell width by rows times cell height.
        /// </summary>
        public InputPlane inputPlane;
        public RoomObstaclesLogic RoomObstacleLogic;

        [Header("Fog Of War")]
        public Material fogOfWarMaterial;
        public Material fogOfWarTransitionMaterial;
        public Material roomMaterial;

        /// <summary>
        /// Filled again from the children each time fog of war is toggled, so renderers added after
        /// Show are included.
        /// </summary>
        private Renderer[] _rendererList;
        
        [Header("Level Layouts")]
        public List<GameObject> ProductionLevelLayouts;

        /// <summary>
        /// Follows the same level-index rule as ProductionLevelLayouts, and is applied at the same
        /// time in Show.
        /// </summary>
        public List<GameObject> DefenseLevelLayouts;

        [Inject] protected DoorObstaclesController DoorObstaclesController;

        [Inject] protected SectorController SectorController;

        [Inject] protected BaseCampController baseCampController;

        [Inject] protected CharactersController _characterController;
        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private ServerTimeController _serverTime;
        [Inject] private UserController _userController;

        [Inject] protected RoomController roomController;
        [Inject] protected RoomSystem roomSystem;
        [Inject] private AudioSystem _audioSystem;

        /// <summary>
        /// The faction bound under the id "player". It is compared with Model.Faction to decide
        /// whether a build can finish and whether some improvements are shown.
        /// </summary>
        [Inject(Id = "player")] private Faction _playerFaction;

        [Inject] private RoomBuildingInfoController _buildingInfoController;
        [Inject] private RoomImprovementsController _roomImprovementsController;
        [Inject] private BattleController _battleController;

        [Inject] private RoomImprovement.Factory _roomImprovementFactory;
        
        /// <summary>
        /// Non-null only while the building overlay is shown. ShowBuildingInfo creates it once and
        /// HideBuildingInfo frees it and sets it back to null.
        /// </summary>
        private RoomBuildingInfoView _buildingInfoView;

        /// <summary>
        /// Set when a fade starts, not when it ends, so it reports the target state while the fade
        /// is still running.
        /// </summary>
        public bool IsFogOfWarEnabled { get; private set; }

        /// <summary>
        /// Created by the first ShowImprovements call. Clean and later ShowImprovements calls
        /// return every entry to the improvements controller and then empty the list.
        /// </summary>
        public List<RoomImprovementView> RoomImprovementViews { get; private set; }

        public ResourcesProduction ResourceProduction { get; private set; }

        private RoomFramesLogic _roomFramesLogic;

        /// <summary>
        /// Indexed [x, z], with x running over Model.Width and z over Model.Height. Show fills it,
        /// and RefreshSectors and Clean read it.
        /// </summary>
        private SectorView[,] _sectorsViews;

        private MovableStatic _movable;

        private SnappedDragOverGrid _snappedDrag;

        private PrefabLightmapData _lightmapping;

        /// <summary>
        /// The fade in progress, kept so that a new fog toggle can stop it before starting the next
        /// one.
        /// </summary>
        private Coroutine FogOfWarCoroutine;

        protected override void Show(RoomModel model)
        {
            // The components are fetched first because UpdateRoomFrames, called later in this
            // method, uses _movable and _roomFramesLogic.
            _movable = gameObject.GetComponent<MovableStatic>();
            _snappedDrag = gameObject.GetComponent<SnappedDragOverGrid>();
            _roomFramesLogic = gameObject.GetComponent<RoomFramesLogic>();

            _lightmapping = gameObject.GetComponentInChildren<PrefabLightmapData>();

            // Dragging stays off until MakeMovable initialises the drag with the grid and room
            // size and enables it.
            _snappedDrag.enabled = false;

            IsFogOfWarEnabled = false;

            ResourceProduction = GetComponent<ResourcesProduction>();

            name = model.Id + "(RoomView)";

            _sectorsViews = new SectorView[model.Width, model.Height];
            for (var x = 0; x < model.Width; x++)
            {
                for (var z = 0; z < model.Height; z++)
                {
                    // Sector views are reused: if SectorController already holds a view with the
                    // sector's id, that view is kept; otherwise a new one is shown.
                    var sector = model.GetSector(x, z);
                    var sectorView = SectorController.Find(i => i.Id == sector.Id);

                    if (sectorView == null)
                        sectorView = SectorController.Show(sector);

                    sectorView.name = "Sector (" + sectorView.Model.Id + ")";

                    // Sectors go right by column and up by row from the room origin. For example,
                    // with sector dimensions (4, 3) the sector at x=1, z=2 lands 4 units right and
                    // 6 units up.
                    var position =
                        transform.position
                        + Vector3.right * roomController.SectorDimensions.x * x
                        + Vector3.up * roomController.SectorDimensions.y * z;

                    sectorView.transform.position = position;

                    // The collider is raised half a sector height, so its bottom sits on the
                    // sector's origin, while it stays centred horizontally. It is one unit deep
                    // and moved along z by ColliderZOffset.
                    sectorView.SectorCollider.center = new Vector3(0, roomController.SectorDimensions.y / 2,
                        roomController.ColliderZOffset);
                    sectorView.SectorCollider.size = new Vector3(roomController.SectorDimensions.x,
                        roomController.SectorDimensions.y, 1);

                    // The sector highlight mesh is centred on the sector collider, so both cover
                    // the same area.
                    sectorView.HighlightMeshObject.transform.localPosition = sectorView.SectorCollider.center;

                    _sectorsViews[x, z] = sectorView;
                }
            }

            // Every layout is switched off before one is chosen, so layouts left on from an
            // earlier level or an earlier Show are hidden.
            for (var i = 0; i < ProductionLevelLayouts.Count; i++)
            {
                ProductionLevelLayouts[i].SetActive(false);
            }

            // The level is checked against both bounds, so a negative level, or one past the end
            // of the list, leaves every production layout off.
            if (model.Level >= 0 && model.Level < ProductionLevelLayouts.Count && ProductionLevelLayouts[model.Level] != null)
            {
                ProductionLevelLayouts[model.Level].SetActive(true);
            }
            
            for (var i = 0; i < DefenseLevelLayouts.Count; i++)
            {
                DefenseLevelLayouts[i].SetActive(false);
            }

            // Uses the same bounds check as the production layouts, applied to the defense list.
            if (model.Level >= 0 && model.Level < DefenseLevelLayouts.Count && DefenseLevelLayouts[model.Level] != null)
            {
                DefenseLevelLayouts[model.Level].SetActive(true);
            }

            // Each sector's collider is centred on its own x position, so the room spans from half
            // a sector left of the origin to half a sector past the last column. For example,
            // Width 3 and sector width 4 give center x 4 and size 12, which covers -2 to 10;
            // vertically the room covers 0 up to Height times the sector height.
            RoomCollider.center = new Vector3((model.Width - 1) * roomController.SectorDimensions.x / 2,
                model.Height * roomController.SectorDimensions.y / 2, roomController.ColliderZOffset);
            RoomCollider.size = new Vector3(model.Width * roomController.SectorDimensions.x,
                model.Height * roomController.SectorDimensions.y, 1);

            // The highlight mesh takes the room collider's center and size as its local position
            // and scale.
            HighlightMeshObject.transform.localPosition = RoomCollider.center;
            HighlightMeshObject.transform.localScale = RoomCollider.size;

            RoomObstacleLogic.Initialize();

            if (ResourceProduction != null)
            {
                // Forced production is switched off on every Show, whatever was set before.
                ResourceProduction.SetForceProduced(false);
            }
            
            UpdateRoomFrames();

            // The grid uses fixed cells 2 wide and 1.75 high, with two per sector in each
            // direction. For example, a 3×2 room gives 6 columns and 4 rows and an input plane 12
            // wide and 7 high.
            if (mouseToGrid != null)
            {
                mouseToGrid.cellWidth  = 2f;
                mouseToGrid.cellHeight = 1.75f;

                mouseToGrid.columns = model.Width * 2;
                mouseToGrid.rows = model.Height * 2;

                inputPlane.width = mouseToGrid.cellWidth * mouseToGrid.columns;
                inputPlane.height = mouseToGrid.cellHeight * mouseToGrid.rows;
            }

            // A crate is created here only when the saved room data has no main improvement, the
            // template names one, and that template id is one of the two crate ids. Any other main
            // improvement named by the template is not created here.
            if (string.IsNullOrEmpty(model.Data.main_improvement) && !string.IsNullOrEmpty(model.Template.main_improvement))
            {
                if (model.Template.main_improvement.Equals("materialCrate") || model.Template.main_improvement.Equals("fakeCrate"))
                {
                    var id = model.Template.main_improvement;

                    var improvementTemplate = _gameStaticModel.GetRoomImprovement(id);

                    if (improvementTemplate == null)
                    {
                        Debug.LogError("Missing improvement template with id " + id);
                    }
                    else
                    {
                        var improvementData = new RoomImprovementDynamicModel
                        {
                            id         = _userController.View.Model.Id + _serverTime.GetServerTimestamp() + "-" + improvementTemplate.id,
                            level      = 0,
                            templateId = model.Template.main_improvement
                        };

                        var improvement = _roomImprovementFactory.Create(improvementTemplate, improvementData);
                        // Health starts at the first entry of the template's hp array, matching
                        // the level 0 set just above.
                        improvement.HealthPoints = improvementTemplate.hp[0];

                        if (improvement == null)
                        {
                            Debug.LogError("Cannot create improvement " + id);
                        }
                        else
                        {
                            // The crate sits at column Model.Width, one past the last sector
                            // index, on row 0 with no orientation. RefreshImprovements pins crates
                            // back to this same cell.
                            improvement.X           = model.Width;
                            improvement.Y           = 0;
                            improvement.Orientation = RoomImprovement.EOrientation.None;
                            improvement.Index       = 0;
                            improvement.RoomId      = model.Id;
                            improvement.Id          = model.Data.id;
                            improvement.Faction     = model.Faction;

                            // The crate is registered, placed and set as the main improvement on
                            // the model before ShowImprovements runs below.
                            model.RegisterAvailableImprovement(improvement);
                            model.PlaceImprovement(improvement);
                            model.SetMainImprovement(improvement);
                        }
                    }
                }
            }

            // A room under construction either finishes at once, when it belongs to the player and
            // its timer has run out, or shows the building overlay. A room that is not building
            // has any leftover overlay hidden.
            if (IsBuilding())
            {
                if (HasFinishedBuilding())
                {
                    FinishBuild();
                }
                else
                {
                    ShowBuildingInfo();
                }
            }
            else
            {
                HideBuildingInfo();
            }

            // Shows views for the model's improvements, after any crate added above has been
            // handed to the model.
            ShowImprovements(model.Improvements);

            // Every IStateValidable on this object and its children, this view included, has its
            // state reset, which clears valid or invalid highlighting left over from earlier use.
            var validableComponents = GetComponentsInChildren<IStateValidable>();
            foreach (var comp in validableComponents)
            {
                comp.ResetState();
            }
        }

        /// <summary>
        /// Checks completion again before calling RoomSystem. RoomSystem updates the build state,
        /// and this view only plays the effect and sound.
        /// </summary>
        private void FinishBuild()
        {
            if(HasFinishedBuilding())
            {
                roomSystem.FinishBuild(Model.Id);
                
                ShowFinishBuildFeedback();
            }
        }

        private bool IsBuilding()
        {
            return Model.Building.IsBuilding;
        }

        /// <summary>
        /// Only rooms of the player's faction can finish. The remaining time is asked for level
        /// Model.Level + 1, so a room at level 0 asks about level 1, and any result of zero or less
        /// counts as done.
        /// </summary>
        private bool HasFinishedBuilding()
        {
            if (_playerFaction != Model.Faction) return false;
            
            var remainingTime = roomSystem.CalculateBuildRemainingTime(Model.Id, Model.Level + 1);
            
            return remainingTime <= 0;
        }

        /// <summary>
        /// Frees the views from any earlier call before showing the given improvements, so calling
        /// this again rebuilds the list instead of adding to it. A null array leaves the list
        /// empty.
        /// </summary>
        private void ShowImprovements(RoomImprovement[] improvements)
        {
            if (RoomImprovementViews != null)
            {
                for (var i = 0; i < RoomImprovementViews.Count; i++)
                {
                    _roomImprovementsController.FreeView(RoomImprovementViews[i]);
                }
                RoomImprovementViews.Clear();
            }
            else
            {
                RoomImprovementViews = new List<RoomImprovementView>();
            }

            if (improvements == null) return;

            for (var i = 0; i < improvements.Length; i++)
            {
                if (HasToShowImprovement(improvements[i]))
                {
                    ShowImprovement(improvements[i]);
                }
            }
        }

        /// <summary>
        /// An improvement with no position never gets a view, and the two crate templates always
        /// do. Any other improvement is hidden only in a room of another faction that is building
        /// and has a negative level.
        /// </summary>
        private bool HasToShowImprovement(RoomImprovement improvement)
        {
            if (improvement == null) return false;
            
            if (improvement.Position == RoomImprovement.EPosition.None) return false;
            if (improvement.TemplateId == "materialCrate") return true;
            if (improvement.TemplateId == "fakeCrate") return true;

            var isInCorrectFaction = Model.Faction == _playerFaction;

            if (!isInCorrectFaction && IsBuilding() && Model.Level < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a new improvement model from the template and data and gives it this room's
        /// faction. It reuses a view the controller already holds for it, otherwise shows a new
        /// one. A found view is added to RoomImprovementViews, so Clean and the next
        /// ShowImprovements free it, and the method returns null when the controller's view is not
        /// a RoomImprovementView.
        /// </summary>
        public RoomImprovementView CreateImprovementView(RoomImprovementStaticModel template, RoomImprovementDynamicModel data)
        {
            var improvement = _roomImprovementFactory.Create(template, data);
            improvement.Faction = Model.Faction;
            var improvementView = _roomImprovementsController.FindView(improvement);
            if(improvementView == null)
            {
                improvementView = _roomImprovementsController.Show(improvement.TemplateId, improvement) as RoomImprovementView;
            }
            
            if (improvementView != null)
            {
                RoomImprovementViews.Add(improvementView.GameObject.GetComponent<RoomImprovementView>());
            }
            
            return improvementView;
        }

        /// <summary>
        /// Gives the improvement this room's faction before looking it up. Unlike
        /// CreateImprovementView, a view that already exists is refreshed with the given model
        /// rather than left as it is.
        /// </summary>
        public RoomImprovementView ShowImprovement(RoomImprovement improvement)
        {
            if (improvement == null) return null;

            improvement.Faction     = Model.Faction;
            var improvementView = _roomImprovementsController.FindView(improvement);

            if (improvementView == null)
            {
                improvementView = _roomImprovementsController.Show(improvement.TemplateId, improvement) as RoomImprovementView;
            }
            else
            {
                improvementView.UpdateView(improvement);
            }

            RoomImprovementViews.Add(improvementView);

            return improvementView;
        }

        /// <summary>
        /// Moves the improvement views back in line with the room's grid. Walls are skipped by
        /// type, crates are pinned back to column Model.Width on row 0, and every other view goes
        /// to the world position of its grid cell on the ground or ceiling row.
        /// </summary>
        public void RefreshImprovements()
        {
            for (var i = 0; i < Model.Improvements.Length; i++)
            {
                if(Model.Improvements[i] == null)
                {
                    continue;
                }

                Vector3 newPos = Vector3.zero;

                if (Model.Improvements[i].Type == RoomImprovement.EImprovementType.Walls)
                {
                    continue;
                }
                
                if(Model.Improvements[i].TemplateId.Equals("materialCrate") || Model.Improvements[i].TemplateId.Equals("fakeCrate"))
                {
                    Model.Improvements[i].X = Model.Width;
                    Model.Improvements[i].Y = 0;
                }

                var improvementView = _roomImprovementsController.FindView(Model.Improvements[i]);

                if(improvementView != null)
                {
                    switch (improvementView.Model.Position)
                    {
                        case RoomImprovement.EPosition.Ground:
                            newPos = GridToGroundPosition(new Vector2(improvementView.Model.X, improvementView.Model.Y));
                            break;
                        case RoomImprovement.EPosition.Ceiling:
                            newPos = GridToCeilingPosition(new Vector2(improvementView.Model.X, improvementView.Model.Y));
                            break;
                    }

                    improvementView.SetPosition(newPos);
                }
            }
        }

        /// <summary>
        /// Enables collisions on every improvement view except walls, which are found by the
        /// template id "walls". A fake crate view is also switched to decoy after its collisions
        /// are on.
        /// </summary>
        public void ActivateImprovementColliders()
        {
            for (var i = 0; i < Model.Improvements.Length; i++)
            {
                if(Model.Improvements[i] == null)
                {
                    continue;
                }

                if (Model.Improvements[i].TemplateId.Equals("walls"))
                {
                    continue;
                }

                var improvementView = _roomImprovementsController.FindView(Model.Improvements[i]);

                if(improvementView == null)
                {
                    continue;
                }

                improvementView.EnableCollisions();

                if (improvementView.Model.TemplateId.Equals("fakeCrate"))
                {
                    FakeCrateImprovementView fakeCrateImprovementView = improvementView as FakeCrateImprovementView;

                    fakeCrateImprovementView.SetAsDecoy();
                }
            }
        }

        /// <summary>
        /// Ground uses row 0 of Model.ImprovementsGrid and ceiling uses row 1; any other value also
        /// stays on row 0. The loop does not stop at the first free column, so it returns the
        /// highest free one: with columns 0 and 2 free out of 4, it returns (2, row). The result
        /// (-1, -1) means the row has no free cell.
        /// </summary>
        public Vector2 GetAvailableImprovementPositionInGrid(RoomImprovement.EPosition position)
        {
            var reservedRow = 0;
            var availablePosition = new Vector2(-1, -1);

            switch(position)
            {
                case RoomImprovement.EPosition.Ground:  reservedRow = 0; break;
                case RoomImprovement.EPosition.Ceiling: reservedRow = 1; break;
            }

            for(var i =0; i < Model.ImprovementsGrid.GetLength(0); i++)
            {
                if (Model.ImprovementsGrid[i, reservedRow] == null)
                {
                    availablePosition = new Vector2(i, reservedRow);
                }
            } 

            return availablePosition;
        }

        public void ShowFinishBuildFeedback()
        {
            // The effect is shown in front of the room, 5.5 units toward the camera side on z, and
            // moved 1.75 right and 0.5 up from the room origin.
            var feedbackPosition = transform.position;
            feedbackPosition.z -= 5.5f;
            feedbackPosition.x += 1.75f;
            feedbackPosition.y += 0.5f;

            // _oneShotFxSystem is injected further down in the class.
            _oneShotFxSystem.Play("FX_BuildRoom", feedbackPosition);

            _audioSystem.Play("UI-BuildRoom", AudioSystem.ECategory.Sfx);
        }

        /// <summary>
        /// Applies the same per-sector offsets as Show after the room's transform has moved. Only
        /// the sectors move; colliders and improvement views are not touched.
        /// </summary>
        public void RefreshSectors()
        {
            for (var x = 0; x < Model.Width; x++)
            {
                for (var z = 0; z < Model.Height; z++)
                {
                    _sectorsViews[x, z].transform.position = transform.position
                        + Vector3.right * roomController.SectorDimensions.x * x
                        + Vector3.up * roomController.SectorDimensions.y * z;
                }
            }
        }

        /// <summary>
        /// Calls start or end of hover on every IHoverable found on this object and its children.
        /// </summary>
        public void ToggleHighlight(bool toggle)
        {
            var hoverables = GetComponentsInChildren<IHoverable>();
            for (int i = 0; i < hoverables.Length; i++)
            {
                if (toggle)
                {
                    hoverables[i].OnHoverStart();
                }
                else
                {
                    hoverables[i].OnHoverEnds();
                }
            }
        }

        /// <summary>
        /// Calls Select on every ISelectable, this view included, so the room's own Select, with
        /// its sound, runs too. It then marks every IStateValidable as valid, and the room's own
        /// AsValid passes that on to its children a second time.
        /// </summary>
        public void HighlightAsValid()
        {
            var selectables = GetComponentsInChildren<ISelectable>();
            foreach (var sel in selectables)
            {
                sel.Select();
            }

            var validableComponents = GetComponentsInChildren<IStateValidable>();
            foreach (var comp in validableComponents)
            {
                comp.AsValid();
            }
        }

        /// <summary>
        /// Works like HighlightAsValid, but marks the components invalid instead of valid.
        /// </summary>
        public void HighlightAsInvalid()
        {
            var selectables = GetComponentsInChildren<ISelectable>();
            foreach (var sel in selectables)
            {
                sel.Select();
            }

            var validableComponents = GetComponentsInChildren<IStateValidable>();
            foreach (var comp in validableComponents)
            {
                comp.AsInvalid();
            }
        }

        /// <summary>
        /// Undoes both highlight methods: it deselects every ISelectable and resets every
        /// IStateValidable, this view included.
        /// </summary>
        public void TurnOffHighlight()
        {
            var selectables = GetComponentsInChildren<ISelectable>();
            foreach (var sel in selectables)
            {
                sel.Deselect();
            }

            var validableComponents = GetComponentsInChildren<IStateValidable>();
            foreach (var comp in validableComponents)
            {
                comp.ResetState();
            }
        }

        public bool IsSelected { get; private set; }

        /// <summary>
        /// Skips itself so that Select does not call itself again. Each child is selected and then,
        /// if it is also state-validable, reset.
        /// </summary>
        public void Select()
        {
            var selectables = GetComponentsInChildren<ISelectable>();
            for (int i = 0; i < selectables.Length; i++)
            {
                if (selectables[i] == this)
                {
                    continue;
                }

                selectables[i].Select();
                (selectables[i] as IStateValidable)?.ResetState();
            }

            IsSelected = true;
            // The selection sound, named from the template id plus "_select", is held back only
            // while a battle has started and not yet finished. With no battle at all it always
            // plays.
            if (_battleController.Battle != null)
            {
                if (!_battleController.Battle.started.Value ||
                    _battleController.Battle.finished.Value)
                {
                    _audioSystem.Play(Model.Template.id + "_select",
                        AudioSystem.ECategory.UI);
                }
            }
            else
            {
                _audioSystem.Play(Model.Template.id + "_select",
                    AudioSystem.ECategory.UI);
            }
        }

        /// <summary>
        /// Skips itself so that it does not call itself again, then clears the flag after every
        /// child has been deselected.
        /// </summary>
        public void Deselect()
        {
            var selectables = GetComponentsInChildren<ISelectable>();
            for (int i = 0; i < selectables.Length; i++)
            {
                if (selectables[i] == this)
                {
                    continue;
                }

                selectables[i].Deselect();
            }
            IsSelected = false;
        }

        /// <summary>
        /// Passes the click on to every IClickable on this object and its children.
        /// </summary>
        public void OnClicked()
        {
            var clickables = GetComponentsInChildren<IClickable>();
            for (int i = 0; i < clickables.Length; i++)
            {
                clickables[i].OnClick();
            }
        }

        
        /// <summary>
        /// The snapped drag is set up again on each call, from the base camp's grid, the sector
        /// size and the room's size in sectors, before it is enabled.
        /// </summary>
        public void MakeMovable()
        {
            _movable.MakeMovable();
            
            _snappedDrag.Initialize(baseCampController.View.mouseToGrid, roomController.SectorDimensions.x, roomController.SectorDimensions.y, Model.Width, Model.Height);
            _snappedDrag.enabled = true;
        }

        /// <summary>
        /// Lightmaps are applied first, while MovableStatic still reports Movable, because
        /// ApplyLightmaps does nothing in any other state.
        /// </summary>
        public void MakeStatic()
        {
            ApplyLightmaps();
            _movable.MakeStatic();
            
            _snappedDrag.enabled = false;
        }

        /// <summary>
        /// Does nothing when there is no PrefabLightmapData child, and applies lightmaps only while
        /// the room is in the Movable state.
        /// </summary>
        public void ApplyLightmaps()
        {
            if (_lightmapping == null) return;
            
            if (_movable.State == MovableStatic.EState.Movable)
                _lightmapping.Apply();
            else if (_movable.State == MovableStatic.EState.Static)
            {
            }
        }

        /// <summary>
        /// Runs the base cleanup, sets the room movable, then returns every sector view and
        /// improvement view to its controller. It then hides both overlays, cleans production, and
        /// clears selection and hover, so the next Show starts fresh.
        /// </summary>
        public override void Clean()
        {
            base.Clean();

            _movable.MakeMovable();

            for (var x = 0; x < _sectorsViews.GetLength(0); x++)
            {
                for (var z = 0; z < _sectorsViews.GetLength(1); z++)
                {
                    SectorController.FreeView(_sectorsViews[x, z]);
                }
            }

            for (var i = 0; i < RoomImprovementViews.Count; i++)
            {
                _roomImprovementsController.FreeView(RoomImprovementViews[i]);
            }
            RoomImprovementViews.Clear();

            FreeAllStaticObstacles();

            HideInfoOverlay();
            HideBuildingInfo();

            if (ResourceProduction != null)
            {
                ResourceProduction.Clean();
            }
            
            Deselect();
            ToggleHighlight(false);
        }

        /// <summary>
        /// Room height in world units; for example, 2 rows of sectors of height 3 give 6.
        /// </summary>
        public float GetDimensionHeight()
        {
            return Model.Height * roomController.SectorDimensions.y;
        }

        [Inject] private OneShotFXSystem _oneShotFxSystem;

        public float fadeDuration = 1;

        [Inject] private RoomInfoOverlayController _infoOverlayController;

        private RoomInfoOverlayView _infoOverlayView;

        public void ShowInfoOverlay()
        {
            // The overlay is placed 4.1 units toward negative z and 2 units left of the room
            // origin.
            _infoOverlayView = _infoOverlayController.Show(Model);
            _infoOverlayView.transform.position = transform.position - Vector3.forward * 4.1f - Vector3.right*2;
        }

        /// <summary>
        /// Frees the overlay only if one is shown, then clears the reference so a second call does
        /// nothing.
        /// </summary>
        public void HideInfoOverlay()
        {
            if (_infoOverlayView != null)
            {
                _infoOverlayController.FreeView();
                _infoOverlayView = null;
            }
        }

        /// <summary>
        /// Reuses an overlay that is already shown and only moves it. It is placed (Height - 1)
        /// sector heights above the room origin, at the base of the top row: height 2 with sector
        /// height 3 gives 3 units up.
        /// </summary>
        public void ShowBuildingInfo()
        {
            if (_buildingInfoView == null)
            {
                _buildingInfoView = _buildingInfoController.Show(Model);
            }

            _buildingInfoView.transform.position = transform.position + Vector3.up * (Model.Height - 1) * roomController.SectorDimensions.y;
        }

        public void HideBuildingInfo()
        {
            if (_buildingInfoView == null) return;

            _buildingInfoController.FreeView(_buildingInfoView);
            _buildingInfoView = null;
        }

        /// <summary>
        /// Moves the overlay with the same formula as ShowBuildingInfo, but only when one is
        /// already shown.
        /// </summary>
        public void RefreshBuildingInfo()
        {
            if (_buildingInfoView == null) return;

            _buildingInfoView.transform.position = transform.position + Vector3.up * (Model.Height - 1) * roomController.SectorDimensions.y;
        }

        public void StartBuildingAction(int remainingTime)
        {
	        Debug.Log(name  + ": Starting building! remainingTime " + remainingTime);
            // A remaining time of zero or less logs but shows no overlay.
            if (remainingTime <= 0) return;
            
            ShowBuildingInfo();
        }

        private void SearchForRenderersInChildren()
        {
            _rendererList = GetComponentsInChildren<Renderer>();
        }

        /// <summary>
        /// Fades from the room material to the fog material. It returns without change if any
        /// material is missing, and stops a fade in progress so that two fades never write to the
        /// renderers at once.
        /// </summary>
        public void EnableFogOfWar()
        {
            SearchForRenderersInChildren();

            if (_rendererList == null || fogOfWarTransitionMaterial == null || fogOfWarMaterial == null || roomMaterial == null) return;
            
            if (FogOfWarCoroutine != null)
                StopCoroutine(FogOfWarCoroutine);
            
            IsFogOfWarEnabled = true;
            FogOfWarCoroutine = StartCoroutine(FadeFogOfWar(roomMaterial, fogOfWarMaterial));
        }

        /// <summary>
        /// Works like EnableFogOfWar but fades the other way, from the fog material to the room
        /// material.
        /// </summary>
        public void DisableFogOfWar()
        {
            SearchForRenderersInChildren();
            
            if (_rendererList == null || fogOfWarTransitionMaterial == null || fogOfWarMaterial == null || roomMaterial == null) return;
            
            if (FogOfWarCoroutine != null)
                StopCoroutine(FogOfWarCoroutine);
            
            IsFogOfWarEnabled = false;
            FogOfWarCoroutine = StartCoroutine(FadeFogOfWar(fogOfWarMaterial, roomMaterial));
        }

        /// <summary>
        /// Puts one transition material instance on all renderers and moves its _GreyscaleFactor
        /// from the start material's value to the end material's value over fadeDuration seconds.
        /// It then puts the end material in place and destroys the instance. Only the first
        /// material slot of each renderer is swapped.
        /// </summary>
        private IEnumerator FadeFogOfWar(Material fromMaterial, Material toMaterial)
        {
            var fromGrayscale = fromMaterial.GetFloat("_GreyscaleFactor");
            var toGrayscale = toMaterial.GetFloat("_GreyscaleFactor");
            
            Material materialInstance = null;
            
            foreach (var r in _rendererList)
            {
              // The first renderer gets the transition material, and reading r.material makes
              // Unity create a per-renderer instance of it. That instance is then assigned to
              // every other renderer, so a single SetFloat call each frame drives all of them.
              var materials = r.sharedMaterials;
              if (materialInstance == null)
              {
                materials[0] = fogOfWarTransitionMaterial;
                r.sharedMaterials = materials;

                r.material.SetFloat("_GreyscaleFactor", fromGrayscale);

                materialInstance = r.material;
              }
              else
              {
                materials[0] = materialInstance;
                r.sharedMaterials = materials;
              }
            }

            //Fade logic
            var greyscale = fromGrayscale;

            var start = Time.time;
            var elapsed = 0f;

            // A fadeDuration of zero skips the loop and goes straight to the end material. With
            // fadeDuration 1 and 0.25 s elapsed, the factor is a quarter of the way from start to
            // end, and the clamp stops the last frame from passing the end value.
            while (elapsed < fadeDuration && fadeDuration != 0)
            {
              elapsed = Time.time - start;

              var normalisedTime = Mathf.Clamp(elapsed / fadeDuration, 0, 1);
              greyscale = Mathf.Lerp(fromGrayscale, toGrayscale, normalisedTime);

              materialInstance.SetFloat("_GreyscaleFactor", greyscale);
              yield return null;
            }

            // Puts the end material back as a shared material, so the transition instance is no
            // longer used before it is destroyed.
            foreach (var r in _rendererList)
            {
              var mats = r.sharedMaterials;
              mats[0] = toMaterial;
              r.sharedMaterials = mats;
            }
            Destroy(materialInstance);
            
            yield return null;
        }
        
        /// <summary>
        /// Characters must be alive and, unless mustBeVisible is false, visible. Improvements other
        /// than walls only need to be alive, since visibility is not checked for them. Characters
        /// or improvements that have no view are left out.
        /// </summary>
        public List<ITargeteable> GetAliveTargeteablesFromRoom(bool mustBeVisible = true)
        {
            var targeteables = new List<ITargeteable>();

            foreach (var character in Model.Characters)
            {
                var characterView = _characterController.FindView(character);

                if (characterView != null)
                {
                    ITargeteable targeteable = characterView;

                    if (targeteable.Health.IsAlive)
                    {
                        if (mustBeVisible && !targeteable.IsVisible)
                        {
                            continue;
                        }

                        targeteables.Add(targeteable);
                    }
                }
            }

            for (var i = 0; i < Model.Improvements.Length; i++)
            {
                if(Model.Improvements[i] == null)
                {
                    continue;
                }

                if (Model.Improvements[i].TemplateId.Equals("walls"))
                {
                    continue;
                }

                var improvementView = _roomImprovementsController.FindView(Model.Improvements[i]);

                if (improvementView != null)
                {
                    ITargeteable targeteable = improvementView;

                    if (targeteable.Health.IsAlive)
                    {
                        targeteables.Add(targeteable);
                    }
                }
            }
            
            return targeteables;
        }

        /// <summary>
        /// Makes visible every character view and every non-wall improvement view that the
        /// controllers can find.
        /// </summary>
        public void SetDefensesAsVisible()
        {
            foreach (var character in Model.Characters)
            {
                var characterView = _characterController.FindView(character);

                if (characterView != null)
                {
                    characterView.MakeVisible();
                }
            }

            for (var i = 0; i < Model.Improvements.Length; i++)
            {
                if(Model.Improvements[i] == null)
                {
                    continue;
                }

                if (Model.Improvements[i].TemplateId.Equals("walls"))
                {
                    continue;
                }

                var improvementView = _roomImprovementsController.FindView(Model.Improvements[i]);

                if (improvementView != null)
                {
                    improvementView.MakeVisible();
                }
            }
        }
        
        /// <summary>
        /// Makes invisible the same set of views that SetDefensesAsVisible makes visible.
        /// </summary>
        public void SetDefensesAsInvisible()
        {
            foreach (var character in Model.Characters)
            {
                var characterView = _characterController.FindView(character);

                if (characterView != null)
                {
                    characterView.MakeInvisible();
                }
            }

            foreach (var improvement in Model.Improvements)
            {
                if(improvement == null)
                {
                    continue;
                }

                if (improvement.TemplateId.Equals("walls"))
                {
                    continue;
                }

                var improvementView = _roomImprovementsController.FindView(improvement);

                if (improvementView != null)
                {
                    improvementView.MakeInvisible();
                }
            }
        }

        /// <summary>
        /// Switches off the GameObjects of non-wall improvement views; nothing in this class
        /// switches them back on.
        /// </summary>
        public void DeactiveImprovements()
        {
            for (var i = 0; i < Model.Improvements.Length; i++)
            {
                if(Model.Improvements[i] == null)
                {
                    continue;
                }

                if (Model.Improvements[i].TemplateId.Equals("walls"))
                {
                    continue;
                }

                var improvementView = _roomImprovementsController.FindView(Model.Improvements[i]);

                if (improvementView != null)
                {
                    improvementView.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Chooses frames by the level of the walls improvement if the room has one, otherwise by
        /// the room level; with several walls entries the last one in the array wins, and a walls
        /// level of -1 also falls back. MovableStatic is set movable while the frames are replaced
        /// and static again afterwards, called directly, so the lightmap step in this class's
        /// MakeStatic does not run.
        /// </summary>
        public void UpdateRoomFrames()
        {
            var level = Model.Level;
            if (_roomFramesLogic != null)
            {
                _movable.MakeMovable();

                var wallsLevelMax = -1;
                foreach (var improvement in Model.Improvements)
                {
                    if (improvement != null && improvement.TemplateId == "walls")
                    {
                        wallsLevelMax = improvement.Level;
                    }
                }

                if (wallsLevelMax == -1)
                {
                    wallsLevelMax = level;
                }
                
                _roomFramesLogic.ReplaceFramesByLevel(Model.Template.id, wallsLevelMax);
                _movable.MakeStatic();
            }
        }

        public void SetStaticObstaclesForDoors()
        {
        }

        public void FreeAllStaticObstacles()
        {
        }

        /// <summary>
        /// Moves the converted position right by half a cell width (1 unit with the 2-wide cells
        /// set in Show) and sets z to the grid's plane.
        /// </summary>
        public Vector3 GridToGroundPosition(Vector2 grid)
        {
            var worldPos = mouseToGrid.ConvertToWorldPosition(grid);
            worldPos += Vector3.right * mouseToGrid.cellWidth/2;
            worldPos.z = mouseToGrid.transform.position.z;

            return worldPos;
        }

        /// <summary>
        /// Works like GridToGroundPosition, but y is fixed one cell height (1.75 with Show's
        /// settings) above the room origin, whatever row is passed.
        /// </summary>
        public Vector3 GridToCeilingPosition(Vector2 grid)
        {
            var worldPos = mouseToGrid.ConvertToWorldPosition(grid);
            worldPos += Vector3.right * mouseToGrid.cellWidth/2;
            worldPos.y = transform.position.y + mouseToGrid.cellHeight;
            worldPos.z = mouseToGrid.transform.position.z;
            
            return worldPos;
        }

        /// <summary>
        /// In the editor, marks the ground and ceiling positions of the hovered grid cell with
        /// small cubes while the room is selected.
        /// </summary>
        void OnDrawGizmosSelected()
        {
            if(mouseToGrid != null && mouseToGrid.isActiveAndEnabled)
            {
                var groundPos = GridToGroundPosition(mouseToGrid.HoveredCell);
                var ceilingPos = GridToCeilingPosition(mouseToGrid.HoveredCell);

                Gizmos.color = Core.Game.Utils.Tools.HexToRGB("FBB829");
                Gizmos.DrawCube(ceilingPos, Vector3.one * 0.25f);
                Gizmos.DrawCube(groundPos, Vector3.one * 0.25f);
            }
        }

        public bool IsValid { get; private set; }

        /// <summary>
        /// Skips itself so that it does not call itself again, marks every child as valid, then
        /// sets its own flag.
        /// </summary>
        public void AsValid()
        {
            var validableComponents = GetComponentsInChildren<IStateValidable>();
            for (int i = 0; i < validableComponents.Length; i++)
            {
                if (validableComponents[i] == this)
                {
                    continue;
                }

                validableComponents[i].AsValid();
            }

            IsValid = true;
        }

        /// <summary>
        /// Works like AsValid, but marks the children invalid and clears the flag.
        /// </summary>
        public void AsInvalid()
        {
            var validableComponents = GetComponentsInChildren<IStateValidable>();
            for (int i = 0; i < validableComponents.Length; i++)
            {
                if (validableComponents[i] == this)
                {
                    continue;
                }

                validableComponents[i].AsInvalid();
            }
            
            IsValid = false;
        }

        /// <summary>
        /// Resets every child's state except its own; IsValid keeps whatever value it had last.
        /// </summary>
        public void ResetState()
        {
            var validableComponents = GetComponentsInChildren<IStateValidable>();
            for (int i = 0; i < validableComponents.Length; i++)
            {
                if (validableComponents[i] == this)
                {
                    continue;
                }

                validableComponents[i].ResetState();
            }
        }
    }
}
