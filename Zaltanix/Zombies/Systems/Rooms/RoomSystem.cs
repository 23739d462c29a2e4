/*
 * Client-side room management for the local player: it creates rooms and their improvements,
 * builds and finishes rooms, moves workers and fighters, and produces and collects resources.
 * Almost every operation first changes local state (the user's resources, the warehouses, the
 * dynamic model and the building controller), then sends a server call built from the Zenject
 * container or the CallFactory. Each call has two callbacks. One publishes a success event on the
 * message bus and may refresh views. The other publishes a failed-operation event and goes through
 * OnSyncerror, which can raise a SyncErrorEvent. Most entry points call Update first, so timers
 * follow the server clock before anything is checked. Each room is tied to a building, and costs,
 * timers and production are handed to BuildingsController or BuildingSystem through
 * room.Building.Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zaltanix.buildings;
using zaltanix.characters;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.records;
using zaltanix.rooms;
using zaltanix.ui;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Calls.RoomService.Calls;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Config;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems.Rooms.Events;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;
using Zenject;
using Vector2 = UnityEngine.Vector2;
using CoreCharacter = zaltanix.core.model.character.Character;

namespace Zaltanix.Zombies.Systems.Rooms
{
	public class RoomSystem
	{
		/// <summary>
		/// Static game data; room, building and improvement templates and the configuration are all
		/// looked up here.
		/// </summary>
		[Inject]
		private GameStaticModel _gameStaticModel;

#pragma warning disable 0649

		/// <summary>
		/// The local player's dynamic model, bound under the id "localplayer". Create writes the
		/// new building and room data into it, and CalculateBuildPremiumCost reads room data back
		/// from it.
		/// </summary>
		[Inject(Id = "localplayer")]
		private GameDynamicModel _gameDynamicModel;

		[Inject]
		private RoomController _roomController;

		[Inject]
		private IWarehouse<RoomModel> _roomsWarehouse;

		/// <summary>
		/// Used to resolve a call object for each operation. The finish operations use _callFactory
		/// instead.
		/// </summary>
		[Inject]
		private DiContainer _zenject;

		[Inject]
		private ServerTimeController _serverTime;

		[Inject]
		private BuildingSystem _buildingSystem;

		[Inject]
		private IWarehouse<Building> _buildingWarehouse;

		[Inject]
		private IMessageBusGlobalSubscriber _messageBus;

		[Inject]
		private BuildingsController _buildingsController;

		[Inject]
		private UserController _userController;

		[Inject]
		private IWarehouse<CoreCharacter> _charactersWarehouse;

		[Inject]
		private IWarehouse<RoomImprovement> _roomImprovementsWarehouse;

		[Inject]
		private BaseCampController _baseCampController;
		
		/// <summary>
		/// Creates the finish calls (CallFinish and CallFinishInstantly); every other call is
		/// resolved through _zenject.
		/// </summary>
		[Inject]
		private CallFactory _callFactory;
		
		[Inject]
		private RoomImprovementsController _roomImprovementsController;
		
		[Inject]
		private RoomImprovement.Factory _roomImprovementFactory;
		
		[Inject]
		private RoomModel.Factory _roomFactory;
		
		[Inject]
		private RoomModel.CopyFactory _roomCopyFactory;
		
		[Inject]
		private MenuProvider _menuProvider;
		
		/// <summary>
		/// Faction given to each room and main improvement built by the placeholder and Create
		/// paths.
		/// </summary>
		[Inject(Id = "player")]
		private Faction _playerFaction;

		/// <summary>
		/// GetRoomById reads this dictionary, while every other lookup in this class goes through
		/// _roomsWarehouse.
		/// </summary>
		public Dictionary<string, RoomModel> rooms = new Dictionary<string, RoomModel>();
#pragma warning restore 0649
		
		/// <summary>
		/// Must run before GenerateRoomId is asked for the main building, because that method
		/// compares the template id against main_building_id.
		/// </summary>
		public void Initialize()
		{
			// With a user id of "u42", for example, the main building id becomes
			// "MAIN_BUILDING-u42".
			_buildingsController.main_building_id = "MAIN_BUILDING-" + _userController.Model.Id;
		}
		
		/// <summary>
		/// Resolves the building template through the room template's building_static_id.
		/// </summary>
		public BuildingStaticModel GetBuildingStaticModelByRoomTemplate(RoomStaticModel roomTemplate)
		{
			return _gameStaticModel.GetBuilding(roomTemplate.building_static_id);
		}

		/// <summary>
		/// Returns null for an id that is not in rooms, instead of throwing.
		/// </summary>
		public RoomModel GetRoomById(string id)
		{
			if (rooms.ContainsKey(id))
			{
				return rooms[id];
			}
			else
			{
				return null;
			}
		}
		
		/*
	 	* CLIENT
	 	*/
		public void Update()
		{
			// Timers are moved to server time first, and then BuildingSystem updates resources, so
			// later checks in the calling method see current values.
			UpdateTime();
			_buildingSystem.UpdateResources();
		}
		
		public void UpdateTime()
		{
			// One timestamp is read and handed to both controllers, so room and building timers
			// agree on the same moment.
			int serverTimestamp = _serverTime.GetServerTimestamp();
			_roomController.UpdateTime(serverTimestamp);
			_buildingsController.UpdateTime(serverTimestamp);
		}

		public RoomModel CreateRoomPlaceholder(RoomStaticModel template, Vector2 position)
		{
			// The float position is cast to int, which truncates toward zero: (2.7, -1.5) becomes
			// (2, -1).
			return CreateRoomPlaceholder(template, (int)position.x, (int)position.y);
		}
		
		/// <summary>
		/// Builds a preview room that is not registered in any warehouse or the dynamic model. No
		/// server call is sent and no resources are spent. Returns null when the main improvement
		/// cannot be made.
		/// </summary>
		public RoomModel CreateRoomPlaceholder(RoomStaticModel template, int x, int y)
		{
			// Uses the same generated id scheme and starting level of -1 as Create.
			RoomDynamicModel roomDynamicModel = new RoomDynamicModel
			{
				id = GenerateRoomId(template.id),
				templateId = template.id,
				x = x,
				y = y,
				level = -1
			};

			BuildingStaticModel buildingStaticModel = _buildingsController.GetTemplate(template.building_static_id);
			RoomModel roomModel = _roomFactory.Create(template, roomDynamicModel);
			roomModel.Faction = _playerFaction;
			roomModel.SetBuildingTemplate(buildingStaticModel);
			
			// Only templates that name a main improvement get one. CreateImprovementPlaceholder
			// returns null for an unknown template or when the user lacks its level-0 cost, and
			// then the whole preview is null.
			if (!string.IsNullOrEmpty(roomModel.Template.main_improvement))
			{
				RoomImprovement mainImprovement = CreateImprovementPlaceholder(roomModel.Template.main_improvement);
				if (mainImprovement == null)
				{
					return null;
				}
				
				// Centres the improvement by flooring half the room size: a room 5 wide puts it at
				// X = 2, and a room 4 wide at X = 2.
				mainImprovement.X = Mathf.FloorToInt(roomModel.Width / 2.0f);
				mainImprovement.Y = Mathf.FloorToInt(roomModel.Height / 2.0f);

				var orientation = RoomImprovement.EOrientation.Left;
				// The two crate templates face no direction; every other main improvement faces
				// left.
				if (roomModel.Template.main_improvement.Equals("materialCrate") || roomModel.Template.main_improvement.Equals("fakeCrate"))
				{
					orientation = RoomImprovement.EOrientation.None;
				}
				
				mainImprovement.Orientation = orientation;
				mainImprovement.Index = 0;
				mainImprovement.RoomId = roomModel.Id;
				// The preview's main improvement takes the room id as its own id, replacing the id
				// generated for it.
				mainImprovement.Id = roomDynamicModel.id;
				mainImprovement.Faction = _playerFaction;

				// Registered at slot 0, then placed and marked as the main improvement, so the
				// preview room shows it like a built one.
				roomModel.RegisterImprovement(mainImprovement, 0);
				roomModel.PlaceImprovement(mainImprovement);
				roomModel.SetMainImprovement(mainImprovement);
			}
			
			return roomModel;
		}

		/// <summary>
		/// All three building checks must pass (level, quantity and resources for the given level);
		/// evaluation stops at the first that fails.
		/// </summary>
		public bool CanBuild(RoomStaticModel roomTemplate, int level)
		{
			return	_buildingsController.CanBeBuiltByLevel(roomTemplate.building_static_id, level) &&
					_buildingsController.CanBeBuiltByQuantity(roomTemplate.building_static_id) &&
					_buildingsController.CanBeBuiltByResources(roomTemplate.building_static_id, level);
 		}
		
		/// <summary>
		/// Creates a real room. It makes the building, charges costs, prepares the main and initial
		/// improvements, sends CallCreate, and registers the room and its building locally. It
		/// returns the room right away, or null on any failure before the call is sent. The
		/// mainImprovement argument only supplies the position and orientation of the new main
		/// improvement.
		/// </summary>
		public RoomModel Create(int x, int y, string templateId, RoomImprovement mainImprovement = null, bool spendResources = true)
		{
			// Brings timers up to date so that callCreate.Time below carries the current room
			// controller time.
			Update();
			
			string id = GenerateRoomId(templateId);
			
			RoomStaticModel roomTemplate = _gameStaticModel.GetRoom(templateId);
			BuildingStaticModel buildingStaticModel = _gameStaticModel.GetBuilding(roomTemplate.building_static_id);

			RoomDynamicModel roomDynamicModel = new RoomDynamicModel
			{
				id = id,
				templateId = roomTemplate.id,
				x = x,
				y = y,
				level = -1
			};

			// The building id is requested from BuildingSystem, separate from the room id.
			string buildingId = _buildingSystem.GetNewBuildingId(buildingStaticModel.id);
			
			// The controller creates the building and spends its resources only when
			// spendResources is set. If it fails, nothing else has been changed yet, so returning
			// null needs no undo.
			if (!_buildingsController.Create(buildingId, roomTemplate.building_static_id, spendResources))
			{
				Debug.LogError("Failed to create building " + buildingId + " for room " +
				               id + ". ErrorCode: " + _buildingsController.lastOperation.errorCode);
				return null;
			}

			// Wraps the building template together with the data the controller now holds for
			// buildingId.
			Building building = new Building(buildingStaticModel, _buildingsController.GetData(buildingId));
			RoomModel room = _roomFactory.Create(roomTemplate, roomDynamicModel);
			room.Faction = _playerFaction;
			room.SetBuildingTemplate(buildingStaticModel);
			room.Data.building_id = buildingId;

			// One unit of the worker resource is taken whether or not spendResources is set;
			// Finish and FinishInstantly add one back.
			if (_buildingsController.RequiresWorker(room.Building.TemplateId))
			{
				_userController.SpendResource(room.Building.WorkerRequired, 1);
			}
			
			// Level-0 costs come from the building's two resource slots, 0 and 1. They are charged
			// here only when spendResources is set.
			string rscTokenId = room.Building.GetBuildResource(0, 0);
			string rscLoveId = room.Building.GetBuildResource(0, 1);
			int buildCostToken = room.Building.GetBuildCost(0, 0);
			int buildCostLove = room.Building.GetBuildCost(0, 1);

			if (spendResources)
			{
				_userController.SpendResource(rscTokenId, buildCostToken);
				_userController.SpendResource(rscLoveId, buildCostLove);
			}
			
			// Room and building ids, position and room controller time go into the create call
			// before the improvement data is added.
			CallCreate callCreate = _zenject.Resolve<CallCreate>();
			callCreate.Id = room.Id;
			callCreate.StaticId = room.Template.id;
			callCreate.BuildingId = buildingId;
			
			callCreate.X = room.X;
			callCreate.Y = room.Y;
			callCreate.Time = _roomController.time;
			
			// If a main improvement cannot be made, UndoCreate returns the worker and the spent
			// resources, and drops any improvements already registered for this room.
			if (!string.IsNullOrEmpty(room.Template.main_improvement))
			{
				RoomImprovement mainImprovementPlaceholder = CreateImprovementPlaceholder(room.Template.main_improvement);
				if (mainImprovementPlaceholder == null)
				{
					Debug.LogError("Failed to create main improvement");
					UndoCreate(room, spendResources);
					return null;
				}

				// Without a mainImprovement argument the improvement sits at (room.Width, 0) with
				// no orientation. Otherwise it copies the argument's position and orientation.
				mainImprovementPlaceholder.X = mainImprovement != null ? mainImprovement.X : room.Width;
				mainImprovementPlaceholder.Y = mainImprovement != null ? mainImprovement.Y : 0;
				mainImprovementPlaceholder.Orientation = mainImprovement != null ? mainImprovement.Orientation : RoomImprovement.EOrientation.None;
				mainImprovementPlaceholder.Index = 0;
				
				mainImprovementPlaceholder.RoomId = room.Id;
				mainImprovementPlaceholder.Faction = _playerFaction;

				// RoomId is set before registering, because UndoCreate finds the improvements to
				// remove by RoomId.
				_roomImprovementsWarehouse.Register(mainImprovementPlaceholder.Id, mainImprovementPlaceholder);
				callCreate.MainImprovement = mainImprovementPlaceholder.Data;
			}
			
			// Null or empty template ids are skipped. Any other id that cannot be made aborts the
			// whole create through UndoCreate.
			List<RoomImprovementDynamicModel> initialImprovements = new List<RoomImprovementDynamicModel>();
			if (room.InitialImprovements != null)
			{
				foreach (string improvementTemplateId in room.InitialImprovements)
				{
					if (!string.IsNullOrEmpty(improvementTemplateId))
					{
						RoomImprovement initial = CreateImprovementPlaceholder(improvementTemplateId);
						if (initial == null)
						{
							Debug.LogError("Failed to create initial improvement " + improvementTemplateId);
							UndoCreate(room, spendResources);
							return null;
						}
            
						// Initial improvements are sent unplaced at (-1, -1), facing right, at the
						// index the room gives for their template.
						initial.X = -1;
						initial.Y = -1;
						initial.Orientation = RoomImprovement.EOrientation.Right;
						initial.Index = room.GetImprovementIndexByTemplateId(improvementTemplateId);
						initial.RoomId = room.Id;

						_roomImprovementsWarehouse.Register(initial.Id, initial);
						initialImprovements.Add(initial.Data);
					}
				}
			}

			callCreate.InitialImprovements = initialImprovements;

			// The reply handler resolves warehouse references, then swaps the preview room at (x,
			// y) in the base camp for the registered room and selects it. It finds that room in
			// _roomsWarehouse by id, and that registration happens at the end of this method,
			// after Call is issued.
			callCreate.Call((callObject) =>
			{
				_roomsWarehouse.ResolveAllReferences();
				_roomImprovementsWarehouse.ResolveAllReferences();

				// The preview room and its view are fetched before RemoveRoom takes the preview
				// out of the base camp.
				RoomModel roomPlaceholder = _baseCampController.View.Model.GetRoom(x, y);
				RoomView roomPlaceholderView = _roomController.FindView(roomPlaceholder);

				_baseCampController.RemoveRoom(_baseCampController.View.Model, x, y, true);

				// Looked up by id in the warehouse, not taken from the captured room variable.
				RoomModel roomModel = _roomsWarehouse.Find(id);

				_baseCampController.PlaceRoom(_baseCampController.View.Model, roomModel, x, y, true);
				_baseCampController.View.SelectRoomOnMainMenu(roomModel);
				
				_messageBus.Notify(new RoomBuildStartedEvent(room, 0));
			}, (callObject) =>
			{
				_messageBus.Notify(new RoomOperationFailedEvent(room, "CREATE", callObject.errorCode));
				OnSyncerror();
			});

			// Building and room data go into the dynamic model and the warehouses only once the
			// call is issued. No undo path reaches this point, so UndoCreate has no room entries
			// to remove.
			_gameDynamicModel.SetBuilding(buildingId, building.Data);
			_gameDynamicModel.SetRoom(id, roomDynamicModel);
			
			_buildingWarehouse.Register(building.Id, building);
			_roomsWarehouse.RegisterAndResolve(room.Id, room);
			
			return room;
		}

		// Gives back what Create took before one of the room's improvements could not be made.
		private void UndoCreate(RoomModel room, bool spendResources)
		{
			// Only the building data is removed, since SetRoom and the warehouse registrations
			// have not run at any undo point.
			_gameDynamicModel.buildings.Remove(room.Data.building_id);
			if (_buildingsController.RequiresWorker(room.Building.TemplateId))
			{
				_userController.AddResourceAmount(room.Building.WorkerRequired, 1);
			}

			if (spendResources)
			{
				_userController.AddResourceAmount(room.Building.GetBuildResource(0, 0), room.Building.GetBuildCost(0, 0));
				_userController.AddResourceAmount(room.Building.GetBuildResource(0, 1), room.Building.GetBuildCost(0, 1));
			}

			// ToList takes a snapshot, so improvements can be unregistered while going through the
			// matches.
			foreach (RoomImprovement improvement in _roomImprovementsWarehouse.Where(i => i.RoomId == room.Id).ToList())
			{
				_roomImprovementsWarehouse.Unregister(improvement.Id);
			}
		}

		/// <summary>
		/// Starts building the room at the given level. Here level is the target level: it is
		/// passed to the controller, set on the main improvement and used to pick costs. Returns
		/// false for an unknown room or when the controller refuses; the controller's
		/// lastOperation.errorCode is logged in that case.
		/// </summary>
		public bool Build(string id, int level, bool spendResources = true)
		{
			Update();
			
			RoomModel room = _roomsWarehouse.Find(id);
			if(room == null){
				Debug.LogError("NO ROOM");
				return false;
			}
			// Client-side operations
			if (!_buildingsController.Build(room.Building.Id, level, spendResources))
			{
				Debug.LogError("Failed to upgrade room " + id + " to level " + level + ". ErrorCode: " +
				               _buildingsController.lastOperation.errorCode);
				return false;
			}
			
			// Slots are resized only after the controller build succeeds, to the counts the room
			// now reports.
			room.ResizeFightersSlots(room.FighterSlotsCount);
			room.ResizeWorkersSlots(room.WorkerSlotsCount);

			// The main improvement follows the room's target level, which Build sets directly.
			if (room.MainImprovement != null)
			{
				room.MainImprovement.Level = level;
			}
			
			// As in Create, one worker unit is taken whether or not spendResources is set.
			if (_buildingsController.RequiresWorker(room.Building.TemplateId))
			{
				_userController.SpendResource(room.Building.WorkerRequired, 1);
			}

			// Costs are read at the target level from resource slots 0 and 1.
			string rscTokenId = room.Building.GetBuildResource(level, 0);
			string rscLoveId = room.Building.GetBuildResource(level, 1);
			int buildCostToken = room.Building.GetBuildCost(level, 0);
			int buildCostLove = room.Building.GetBuildCost(level, 1);
			
			if (spendResources)
			{
				_userController.SpendResource(rscTokenId, buildCostToken);
				_userController.SpendResource(rscLoveId, buildCostLove);
			}

			// Call
			CallBuild callBuild = _zenject.Resolve<CallBuild>();
			callBuild.Id = id;
			callBuild.Time = _roomController.time;
			callBuild.Call((callObject) =>
			{
				_messageBus.Notify(new RoomBuildStartedEvent(room, level));
			}, (callObject) =>
			{
				_messageBus.Notify(new RoomOperationFailedEvent(room, "BUILD", callObject.errorCode));
				OnSyncerror();
			});
			return true;
		}

		/// <summary>
		/// Builds at once for premium. Unlike Build, level here is the current level:
		/// BuildInstantly(id, 2) builds level 3 and charges the level-3 premium cost, while the
		/// event still reports 2. No worker unit is taken here.
		/// </summary>
		public bool BuildInstantly(string id, int level, bool spendResources = true)
		{
			// The target level, one above the level passed in.
			int buildLevel = level + 1;
			Update();

			RoomModel room = _roomsWarehouse.Find(id);
			if(room == null){
				Debug.LogError("NO ROOM");
				return false;
			}

			// The premium cost is computed before the controller changes the building, and is
			// charged only when spendResources is set.
			int buildCost = CalculateBuildPremiumCost(id, buildLevel);

			if (!_buildingsController.BuildInstantly(room.Building.Id, buildLevel, spendResources))
			{
				Debug.LogError("Failed to upgrade room instantly " + id + " to level " + buildLevel + ". ErrorCode: " +
				               _buildingsController.lastOperation.errorCode);
				return false;
			}

			room.ResizeFightersSlots(room.FighterSlotsCount);
			room.ResizeWorkersSlots(room.WorkerSlotsCount);

			if (room.MainImprovement != null)
			{
				room.MainImprovement.Level++;
			}
			
			// Only the premium resource is charged; the normal token costs of the level are not
			// spent.
			if (spendResources)
			{
				_userController.SpendResource(_buildingsController.resources.GetPremiumId(), buildCost);
			}

			// Call
			CallBuildInstantly callBuild = _zenject.Resolve<CallBuildInstantly>();
			callBuild.Id = id;
			callBuild.Time = _roomController.time;
			// On success the room view shows finish feedback and the base camp view is refreshed.
			callBuild.Call((reply) =>
			{
				RoomView roomView = _roomController.FindView(room);
				roomView.UpdateView(room);
				roomView.ShowFinishBuildFeedback();

				_baseCampController.View.UpdateView(_baseCampController.View.Model);

				_messageBus.Notify(new RoomBuildInstantlyEvent(room, level));
			}, (reply) =>
			{
				_messageBus.Notify(new RoomOperationFailedEvent(room, "BUILD_INSTANTLY", reply.errorCode));
				OnSyncerror();
			});
			return true;
		}

		/// <summary>
		/// Ends a timed build, returns the worker unit taken by Create or Build, and sends
		/// CallFinish. The success event reports the room's level as read when the reply arrives.
		/// </summary>
		public bool Finish(string roomId)
		{
			RoomModel room = _roomsWarehouse.Find(roomId);
			if (!_buildingsController.FinishBuild(room.Building.Id))
			{
				Debug.LogError("Failed to finish build of room " + roomId + " with error " + _buildingsController.lastOperation.errorCode);
				return false;
			}
			
			// Gives back the single worker unit that Create or Build took for this building.
			if (_buildingsController.RequiresWorker(room.Building.TemplateId))
			{
				_userController.AddResourceAmount(room.Building.WorkerRequired, 1);
			}
			
			// Created through _callFactory rather than resolved from the container.
			CallFinish callFinish = _callFactory.Create<CallFinish>();
			callFinish.Id = roomId;
			callFinish.Time = _roomController.time;
			
			callFinish.Call((reply) =>
			{
				_messageBus.Notify(new RoomBuildFinishedEvent(room, room.Level));
			}, (reply) =>
			{
				_messageBus.Notify(new RoomOperationFailedEvent(room, "FINISH", reply.errorCode));
				OnSyncerror();
			});

			return true;
		}
		
		/// <summary>
		/// Finishes the next level at once for premium. It returns false without touching anything
		/// when the user cannot pay. For example, 40 premium against a cost of 50 fails here,
		/// before the controller is called.
		/// </summary>
		public bool FinishInstantly(string roomId, bool spendResources = true)
		{
			RoomModel room = _roomsWarehouse.Find(roomId);
			// Remaining time and cost are both for room.Level + 1 and are read before finishing;
			// the remaining time is reported in the success event.
			int remainingTime = _buildingsController.CalculateBuildRemainingTime(room.Building.Id, room.Level + 1);
			int cost = _buildingsController.CalculateFinishPremiumCost(room.Building.Id, room.Level + 1);

			// The balance is checked only when spendResources is set; a free finish skips it.
			if (spendResources)
			{
				int premiumAmount = _userController.GetResourceAmount(_buildingsController.resources.GetPremiumId());
				if (premiumAmount < cost)
				{
					return false;
				}
			}
			
			
			if (!_buildingsController.FinishBuildInstantly(room.Building.Id, spendResources))
			{
				Debug.LogError("Failed to finish build with premium of room " + roomId + " with error " +
				               _buildingsController.lastOperation.errorCode);
				return false;
			}
			
			if (_buildingsController.RequiresWorker(room.Building.TemplateId))
			{
				_userController.AddResourceAmount(room.Building.WorkerRequired, 1);
			}

			CallFinishInstantly callFinish = _callFactory.Create<CallFinishInstantly>();
			callFinish.Id = roomId;
			callFinish.Time = _roomController.time;
			// Tells the server whether this finish is free, so it matches a local finish done
			// without spending.
			callFinish.IsFree = !spendResources;

			callFinish.Call((reply) =>
			{
				_roomImprovementsWarehouse.ResolveAllReferences();

				RoomView roomView = _roomController.FindView(room);
				roomView.UpdateView(room);

				_baseCampController.View.UpdateView(_baseCampController.View.Model);

				_messageBus.Notify(new RoomBuildFinishInstantlyEvent(room, room.Level, remainingTime));
			}, (reply) =>
			{
				_messageBus.Notify(new RoomOperationFailedEvent(room, "FINISH_INSTANTLY", reply.errorCode));
				OnSyncerror();
			});

			return true;
		}

		/// <summary>
		/// Reads the building id from the dynamic model's room data rather than from the warehouse
		/// room.
		/// </summary>
		public int CalculateBuildPremiumCost(string id, int newLevel)
		{
			RoomDynamicModel room = _gameDynamicModel.GetRoom(id);
			return _buildingsController.CalculateBuildPremiumCost(room.building_id, newLevel);
		}

		/// <summary>
		/// Sends the data of every room in the base camp to the server. This method changes no
		/// local state, and the success callback does nothing.
		/// </summary>
		public void UpdateLayout(BaseCamp baseCamp)
		{
			Update();
			
			CallUpdateLayout callUpdateLayout = _zenject.Resolve<CallUpdateLayout>();
			callUpdateLayout.Time = _roomController.time;
			List<RoomDynamicModel> roomsToMove = new List<RoomDynamicModel>();
			foreach (RoomModel roomModel in baseCamp)
			{
				// Exterior walls are left out of the rooms sent.
				if (roomModel is ExteriorWall)
				{
					continue;
				}
				roomsToMove.Add(roomModel.Data);
			}
			callUpdateLayout.RoomsToMove = roomsToMove;
            
			// A failure only goes through OnSyncerror; no failed-operation event is published
			// here.
			callUpdateLayout.Call((callObject) =>
			{
			}, (callObject) =>
			{
				OnSyncerror();
			});
		}

		/// <summary>
		/// Runs production on the client for the room's building with its current workers and
		/// publishes the quantity. No server call is made. Returns 0 for an unknown room.
		/// </summary>
		public int ProduceResources(string roomId)
		{
			Update();
			
			RoomModel room = _roomsWarehouse.Find(roomId);
			
			if (room == null)
			{
				return 0;
			}
			
			int workersCount = room.WorkersCount;
			// The array has one entry per worker slot, and empty slots stay null. With 3 slots and
			// one worker in slot 1, it holds [null, W, null].
			Worker[] workerInRoom = new Worker[workersCount];
			for (int i = 0; i < workersCount; i++)
			{
				Character worker = room.GetWorker(i);
				if (worker == null)
				{
					continue;
				}

				Worker buildingWorker = new Worker(worker.Id, worker.ProductionBoostFactor);
				workerInRoom[i] = buildingWorker;
			}

			// Production is worked out from the building and the workers' boost factors; the event
			// carries the resource id for the room's current level.
			int quantity = RoomOperations.ProduceResourcesClient(_buildingsController, room.Building.Id, workerInRoom);
			_messageBus.Notify(new RoomResourcesProducedEvent(room, room.GetProducedResourceId(room.Level), quantity));
			
			return quantity;
		}
		
		/// <summary>
		/// Same steps as ProduceResources, but production goes through
		/// RoomOperations.ProduceResourcesCombinedClient.
		/// </summary>
		public int ProduceResourcesCombined(string roomId)
		{
			Update();
			
			RoomModel room = _roomsWarehouse.Find(roomId);
			
			if (room == null)
			{
				return 0;
			}

			int workersCount = room.WorkersCount;
			Worker[] workerInRoom = new Worker[workersCount];
			for (int i = 0; i < workersCount; i++)
			{
				Character worker = room.GetWorker(i);
				if (worker == null)
				{
					continue;
				}

				Worker buildingWorker = new Worker(worker.Id, worker.ProductionBoostFactor);
				workerInRoom[i] = buildingWorker;
			}

			int quantity = RoomOperations.ProduceResourcesCombinedClient(_buildingsController, room.Building.Id, workerInRoom);
			_messageBus.Notify(new RoomResourcesProducedEvent(room, room.GetProducedResourceId(room.Level), quantity));
			
			return quantity;
		}

		/// <summary>
		/// Collects the room's stored output into the user's resources and sends CallCollect. It
		/// returns 0, with no production and no call, when the user already holds at least the
		/// maximum capacity; for example 100 held against a capacity of 100.
		/// </summary>
		public int CollectResources(string id)
		{
			Update();

			RoomModel room = _roomsWarehouse.Find(id);
			// The check uses the produced resource id with no level argument, while the event
			// below passes room.Level.
			if (_userController.GetResourceAmount(room.GetProducedResourceId())
			    < _buildingsController.CalculateMaxCapacity(room.GetProducedResourceId()))
			{
				// Production is brought up to date first, so the collect below takes everything
				// produced until now.
				ProduceResources(id);

				int resourcesCollected = _buildingsController.CollectResources(room.Building.Id);
				_userController.AddResourceAmount(room.GetProducedResourceId(), resourcesCollected);
				
				// Call
				CallCollect callCollect = _zenject.Resolve<CallCollect>();
				callCollect.Id = id;
				// Unlike most calls here, the time comes from the buildings controller.
				callCollect.Time = _buildingsController.time;
				callCollect.Call((callObject) =>
				{
					_messageBus.Notify(new RoomResourcesCollectedEvent(room, room.GetProducedResourceId(room.Level), resourcesCollected));
				}, (callObject) =>
				{
					_messageBus.Notify(new RoomOperationFailedEvent(room, "COLLECT", callObject.errorCode));
					OnSyncerror();
				});
				return resourcesCollected;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns 0 for an unknown room, otherwise the amount BuildingSystem.BoostProduction
		/// reports for the room's building.
		/// </summary>
		public int BoostProduction(string id)
		{
			RoomModel room = _roomsWarehouse.Find(id);

			if (room == null)
			{
				return 0;
			}
			
			int payAmount = _buildingSystem.BoostProduction(room.Building.Id);
			return payAmount;
		}

		public int CalculateRemainingBoostTime(string id)
		{
			RoomModel room = _roomsWarehouse.Find(id);
			return _buildingSystem.CalculateRemainingBoostTime(room.Building.Id);
		}

		/// <summary>
		/// Returns -1 when the id is not in the warehouse, and logs an error.
		/// </summary>
		public int CalculateBuildRemainingTime(string id, int level)
		{
			RoomModel room = _roomsWarehouse.Find(id);
			if (room == null)
			{
				Debug.LogError("Room id " + id + " not found in roomsWarehouse!");
				return -1;
			}
			return _buildingSystem.CalculateBuildRemainingTime(room.Building.Id, level);
		}

		/// <summary>
		/// Forwards to BuildingSystem with the room's building id.
		/// </summary>
		public bool CheckBuildCompletion(string id)
		{
			RoomModel room = _roomsWarehouse.Find(id);
			return _buildingSystem.CheckBuildCompletion(room.Building.Id);
		}

		/// <summary>
		/// Finishes the next level at once through the controller and sends CallFinishInstantly.
		/// Unlike FinishInstantly, it does not check the premium balance itself and does not return
		/// a worker unit. Returns false when the controller refuses.
		/// </summary>
		public bool FinishBuildInstantly(string id, bool spendResources = true)
		{
			RoomModel room = _roomsWarehouse.Find(id);
			// Read before finishing, because the success event reports how much time was skipped.
			int remainingTime = _buildingsController.CalculateBuildRemainingTime(room.Building.Id, room.Level + 1);

			if (_buildingsController.FinishBuildInstantly(room.Building.Id, spendResources))
			{
				CallFinishInstantly callFinish = _callFactory.Create<CallFinishInstantly>();
				callFinish.Id = id;
				callFinish.IsFree = !spendResources;
				callFinish.Time = _buildingsController.time;
			
				callFinish.Call((reply) =>
				{
					_roomImprovementsWarehouse.ResolveAllReferences();

					RoomView roomView = _roomController.FindView(room);
					roomView.UpdateView(room);

					_baseCampController.View.UpdateView(_baseCampController.View.Model);

					_messageBus.Notify(new RoomBuildFinishInstantlyEvent(room, room.Level, remainingTime));
				}, (reply) =>
				{
					_messageBus.Notify(new RoomOperationFailedEvent(room, "FINISH_INSTANTLY", reply.errorCode));
					OnSyncerror();
				});
				return true;
			}

			return false;
		}

		/// <summary>
		/// Like Finish, but it returns no worker unit. On success it refreshes the room view, the
		/// base camp view and the room's contextual menu.
		/// </summary>
		public bool FinishBuild(string id)
		{
			RoomModel room = _roomsWarehouse.Find(id);
			if (_buildingsController.FinishBuild(room.Building.Id))
			{
				CallFinish callFinish = _callFactory.Create<CallFinish>();
				callFinish.Id = id;
				callFinish.Time = _buildingsController.time;
                
				callFinish.Call((reply) =>
				{
					_roomImprovementsWarehouse.ResolveAllReferences();

					RoomView roomView = _roomController.FindView(room);
					roomView.UpdateView(room);

					_baseCampController.View.UpdateView(_baseCampController.View.Model);
					
                    // The contextual menu is refreshed too, so its options follow the finished
                    // level.
                    _baseCampController.View.UpdateRoomContextualMenu(room);

					_messageBus.Notify(new RoomBuildFinishedEvent(room, room.Level));
				}, (reply) =>
				{
					_messageBus.Notify(new RoomOperationFailedEvent(room, "FINISH", reply.errorCode));
					OnSyncerror();
				});
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the amount BuildingSystem.CancelBuild reports for the room's building.
		/// </summary>
		public int CancelBuild(string id)
		{
			RoomModel room = _roomsWarehouse.Find(id);
			int resourcesAmount = _buildingSystem.CancelBuild(room.Building.Id);
			return resourcesAmount;
		}

		/// <summary>
		/// Raises SyncErrorEvent only when the configuration is a ConfigurationStaticModel with
		/// restart_on_sync_error set; otherwise a failed call has no further effect here.
		/// </summary>
		private void OnSyncerror()
		{
			var config = _gameStaticModel.GetConfiguration() as ConfigurationStaticModel;
			if (config != null && config.restart_on_sync_error)
			{
				_messageBus.Notify<SyncErrorEvent>();
			}
		}

		/// <summary>
		/// The main building's template id maps to its fixed id; any other template gets a fresh
		/// id.
		/// </summary>
		public string GenerateRoomId(string templateId)
		{
			string id;
			if (templateId == _buildingsController.main_building_id)
			{
				id = _buildingsController.main_building_id;
			}
			else
			{
				// The id is made from the server timestamp and a random number in [100000,
				// int.MaxValue). For example, timestamp 5000 and draw 123456 give "ID5000-123456".
				id = "ID" + _serverTime.GetServerTimestamp() + "-" + UnityEngine.Random.Range(100000, int.MaxValue);
			}

			return id;
		}

		/// <summary>
		/// Sends the given workers to the server and always returns true. Ids not found in the
		/// warehouse, or not of type Character, are dropped.
		/// </summary>
		public bool UpdateWorkersAssigment(string[] workersId)
		{
			Update();
			
			List<Character> characters = new List<Character>(workersId.Length);
			foreach (string workerId in workersId)
			{
				// The `as` cast turns a non-Character entry into null, so it is skipped like a
				// missing id.
				Character worker = _charactersWarehouse.Find(workerId) as Character;
				if (worker == null)
				{
					continue;
				}

				characters.Add(worker);
			}

			CallUpdateWorkers callUpdateWorkers = _zenject.Resolve<CallUpdateWorkers>();
			callUpdateWorkers.Workers = characters;
			callUpdateWorkers.Time = _roomController.time;
			callUpdateWorkers.Call((callObj) =>
			{
				// Rooms are gathered from each character's AssignedRoom as read when the reply
				// arrives, in order of first appearance. Each distinct room then gets one event
				// listing only its own workers from this request.
				List<RoomModel> rooms = new List<RoomModel>();
				foreach (Character model in characters)
				{
					if (rooms.Contains(model.AssignedRoom))
					{
						continue;
					}
					
					rooms.Add(model.AssignedRoom);
				}

				foreach (RoomModel room in rooms)
				{
					List<Character> roomWorkers = new List<Character>();
					foreach (Character model in characters)
					{
						if (model.AssignedRoom != room)
						{
							continue;
						}
						 
						roomWorkers.Add(model);
					}
					
					_messageBus.Notify(new RoomWorkersUpdatedEvent(room, roomWorkers));
				}
			}, (callObj) =>
			{
				// On failure every distinct assigned room gets a failed-operation event, and then
				// OnSyncerror runs once.
				List<RoomModel> rooms = new List<RoomModel>();
				foreach (Character model in characters)
				{
					if (rooms.Contains(model.AssignedRoom))
					{
						continue;
					}
					
					rooms.Add(model.AssignedRoom);
				}

				foreach (RoomModel room in rooms)
				{
					_messageBus.Notify(new RoomOperationFailedEvent(room, "UPDATE_WORKERS", callObj.errorCode));
				}
				
				OnSyncerror();
			});
			
			return true;
		}

		/// <summary>
		/// Same flow as UpdateWorkersAssigment, for fighters, with RoomFightersUpdatedEvent and
		/// "UPDATE_FIGHTERS".
		/// </summary>
		public bool UpdateDefendersAssigment(string[] defendersId)
		{
			Update();
			
			List<Character> characters = new List<Character>(defendersId.Length);
			foreach (string defenderId in defendersId)
			{
				Character defender = _charactersWarehouse.Find(defenderId) as Character;
				if (defender == null)
				{
					continue;
				}

				characters.Add(defender);
			}

			CallUpdateFighters callUpdateFighters = _zenject.Resolve<CallUpdateFighters>();
			callUpdateFighters.Fighters = characters;
			callUpdateFighters.Time = _roomController.time;
			callUpdateFighters.Call((callObj) =>
			{
				List<RoomModel> rooms = new List<RoomModel>();
				foreach (Character model in characters)
				{
					if (rooms.Contains(model.AssignedRoom))
					{
						continue;
					}
					
					rooms.Add(model.AssignedRoom);
				}

				foreach (RoomModel room in rooms)
				{
					List<Character> roomFighters = new List<Character>();
					foreach (Character model in characters)
					{
						if (model.AssignedRoom != room)
						{
							continue;
						}
						 
						roomFighters.Add(model);
					}
					
					_messageBus.Notify(new RoomFightersUpdatedEvent(room, roomFighters));
				}
			}, (callObj) =>
			{
				List<RoomModel> rooms = new List<RoomModel>();
				foreach (Character model in characters)
				{
					if (rooms.Contains(model.AssignedRoom))
					{
						continue;
					}
					
					rooms.Add(model.AssignedRoom);
				}

				foreach (RoomModel room in rooms)
				{
					_messageBus.Notify(new RoomOperationFailedEvent(room, "UPDATE_FIGHTERS", callObj.errorCode));
				}
				
				OnSyncerror();
			});
			
			return true;
		}
		
		/// <summary>
		/// Adds a timed improvement at a template slot. Returns false, spending nothing, for an
		/// unknown room or when the slot holds another template. It also returns false when the
		/// improvement cannot be made, when the user cannot pay the level-0 cost, or when the room
		/// rejects registration. index must be a valid position in room.Template.improvements.
		/// </summary>
		public bool CreateImprovement(string roomId, string improvementTemplateId, int index, int x, int y, RoomImprovement.EOrientation orientation)
		{
			Update();
			
			RoomModel room = _roomsWarehouse.Find(roomId);
			if (room == null)
			{
				return false;
			}

			// The improvement's template must be the one the room template lists at this index.
			if (improvementTemplateId != room.Template.improvements[index])
			{
				return false;
			}
			
			RoomImprovement improvement = CreateImprovementPlaceholder(improvementTemplateId);
			if (improvement == null)
			{
				return false;
			}
			
			improvement.X = x;
			improvement.Y = y;
			improvement.Index = index;
			improvement.Orientation = orientation;
			improvement.Level = 0;
			improvement.HealthPoints = improvement.Template.hp[0];
			improvement.RoomId = roomId;

			// Level-0 cost, from the first entry of each cost array.
			string rscTokenId = improvement.Template.build_resource[0];
			int buildCostToken = improvement.Template.build_cost[0];
			if (_userController.GetResourceAmount(rscTokenId) < buildCostToken)
			{
				return false;
			}
			
			// Registration is done before spending, so a rejected slot costs nothing.
			if (!room.RegisterImprovement(improvement, index))
			{
				return false;
			}
			
			_userController.SpendResource(rscTokenId, buildCostToken);

			_roomImprovementsWarehouse.RegisterAndResolve(improvement.Id, improvement);

			// call
			CallCreateImprovement callCreateImprovement = _zenject.Resolve<CallCreateImprovement>();
			callCreateImprovement.Id = improvement.Id;
			callCreateImprovement.RoomModel = room;
			callCreateImprovement.Index = index;
			callCreateImprovement.Orientation = improvement.Orientation;
			callCreateImprovement.X = x;
			callCreateImprovement.Y = y;
			callCreateImprovement.Time = _roomController.time;
			callCreateImprovement.Call((reply) =>
			{
				_roomImprovementsWarehouse.ResolveReferences(improvement.Id);
				_roomsWarehouse.ResolveReferences(room.Id);

				_messageBus.Notify(new RoomImprovementBuildStartedEvent(room, improvement, 0));
			}, (reply) =>
			{
				_messageBus.Notify(new RoomImprovementOperationFailedEvent(room, improvement, reply.errorCode));
				OnSyncerror();
			});
			return true;
		}
		
		/// <summary>
		/// Same as CreateImprovement, but it pays the premium value of the level-0 cost.
		/// CreateImprovementPlaceholder still requires the user to hold the normal level-0 cost,
		/// even though only premium is spent.
		/// </summary>
		public bool CreateImprovementInstantly(string roomId, string improvementTemplateId, int index, int x, int y, RoomImprovement.EOrientation orientation)
		{
			Update();
			
			RoomModel room = _roomsWarehouse.Find(roomId);
			if (room == null)
			{
				return false;
			}

			if (improvementTemplateId != room.Template.improvements[index])
			{
				return false;
			}
			
			RoomImprovement improvement = CreateImprovementPlaceholder(improvementTemplateId);
			if (improvement == null)
			{
				return false;
			}
			
			improvement.X = x;
			improvement.Y = y;
			improvement.Index = index;
			improvement.Orientation = orientation;
			improvement.Level = 0;
			improvement.HealthPoints = improvement.Template.hp[0];
			improvement.RoomId = roomId;

			string rscPremiumId = _buildingsController.resources.GetPremiumId();
			// The template overload is used because the new improvement is not in the warehouse
			// yet.
			int buildCostPremium = CalculateUpgradeImprovementPremiumCost(improvementTemplateId);
			if (_userController.GetResourceAmount(rscPremiumId) < buildCostPremium)
			{
				return false;
			}
			
			if (!room.RegisterImprovement(improvement, index))
			{
				return false;
			}
			
			_userController.SpendResource(rscPremiumId, buildCostPremium);

			_roomImprovementsWarehouse.RegisterAndResolve(improvement.Id, improvement);

			// call
			CallCreateImprovementInstantly callCreateImprovement = _zenject.Resolve<CallCreateImprovementInstantly>();
			callCreateImprovement.Id = improvement.Id;
			callCreateImprovement.RoomModel = room;
			callCreateImprovement.Index = index;
			callCreateImprovement.Orientation = improvement.Orientation;
			callCreateImprovement.X = x;
			callCreateImprovement.Y = y;
			callCreateImprovement.Time = _roomController.time;
			callCreateImprovement.Call((reply) =>
			{
				_roomImprovementsWarehouse.ResolveReferences(improvement.Id);
				_roomsWarehouse.ResolveReferences(room.Id);

				_messageBus.Notify(new RoomImprovementBuildInstantlyEvent(room, improvement, improvement.Level));
			}, (reply) =>
			{
				_messageBus.Notify(new RoomImprovementOperationFailedEvent(room, improvement, reply.errorCode));
				OnSyncerror();
			});
			return true;
		}

		/// <summary>
		/// Raises an existing improvement by one level, for its normal cost. Returns false when the
		/// room or improvement is unknown, when the room does not hold it, when no further level
		/// exists, or when the user cannot pay.
		/// </summary>
		public bool UpgradeImprovement(string roomId, string improvementId)
		{
			Update();

			RoomModel room = _roomsWarehouse.Find(roomId);
			if (room == null)
			{
				return false;
			}
			
			RoomImprovement improvement = _roomImprovementsWarehouse.Find(improvementId);
			if (improvement == null)
			{
				return false;
			}

			if (!room.HasImprovement(improvement))
			{
				return false;
			}

			// Levels run from 0 to build_cost.Length - 1. With 3 costs, an improvement at level 2
			// gives newLevel 3 and is refused.
			int newLevel = improvement.Level + 1;
			if (newLevel >= improvement.Template.build_cost.Length)
			{
				return false;
			}
			
			string rscTokenId = improvement.GetBuildResourceId(newLevel);
			int buildCostToken = improvement.GetBuildCost(newLevel);
			if (_userController.GetResourceAmount(rscTokenId) < buildCostToken)
			{
				return false;
			}
			
			_userController.SpendResource(rscTokenId, buildCostToken);
			// The level is raised locally right after paying, before the server replies.
			improvement.Data.level++;

			// call
			CallUpgradeImprovement callUpgradeImprovement = _zenject.Resolve<CallUpgradeImprovement>();
			callUpgradeImprovement.Improvement = improvement;
			callUpgradeImprovement.Time = _roomController.time;
			callUpgradeImprovement.Call((reply) =>
			{
				_messageBus.Notify(new RoomImprovementBuildStartedEvent(room, improvement, newLevel));
			}, (reply) =>
			{
				_messageBus.Notify(new RoomImprovementOperationFailedEvent(room, improvement, reply.errorCode));
				OnSyncerror();
			});
			return true;
		}
		
		/// <summary>
		/// Premium value of the improvement's cost at newLevel, or -1 for an improvement not in the
		/// warehouse.
		/// </summary>
		public int CalculateUpgradeImprovementPremiumCost(string improvementId, int newLevel)
		{
			RoomImprovement improvement = _roomImprovementsWarehouse.Find(improvementId);
			if (improvement == null)
			{
				return -1;
			}
			
			return _buildingsController.resources.CalculateConversionToPremium(improvement.GetBuildResourceId(newLevel), improvement.GetBuildCost(newLevel));
		}
		
		/// <summary>
		/// Premium value of a template's level-0 cost, or -1 for an unknown template.
		/// </summary>
		public int CalculateUpgradeImprovementPremiumCost(string templateId)
		{
			RoomImprovementStaticModel improvement = _gameStaticModel.GetRoomImprovement(templateId);
			if (improvement == null)
			{
				return -1;
			}
			
			return _buildingsController.resources.CalculateConversionToPremium(improvement.build_resource[0], improvement.build_cost[0]);
		}
		
		/// <summary>
		/// Same checks as UpgradeImprovement, but it pays the premium value of the next level's
		/// cost instead.
		/// </summary>
		public bool UpgradeImprovementInstantly(string roomId, string improvementId)
		{
			Update();

			RoomModel room = _roomsWarehouse.Find(roomId);
			if (room == null)
			{
				return false;
			}
			
			RoomImprovement improvement = _roomImprovementsWarehouse.Find(improvementId);
			if (improvement == null)
			{
				return false;
			}

			if (!room.HasImprovement(improvement))
			{
				return false;
			}

			int newLevel = improvement.Level + 1;
			if (newLevel >= improvement.Template.build_cost.Length)
			{
				return false;
			}
			string rscPremiumId = _buildingsController.resources.GetPremiumId();
			int buildCostPremium = CalculateUpgradeImprovementPremiumCost(improvementId, newLevel);
			
			if (_userController.GetResourceAmount(rscPremiumId) < buildCostPremium)
			{
				return false;
			}
			
			_userController.SpendResource(rscPremiumId, buildCostPremium);
			improvement.Data.level++;

			// call
			CallUpgradeImprovementInstantly callUpgradeImprovement = _zenject.Resolve<CallUpgradeImprovementInstantly>();
			callUpgradeImprovement.Improvement = improvement;
			callUpgradeImprovement.Time = _roomController.time;
			callUpgradeImprovement.Call((reply) =>
			{
				_messageBus.Notify(new RoomImprovementBuildInstantlyEvent(room, improvement, newLevel));
			}, (reply) =>
			{
				_messageBus.Notify(new RoomImprovementOperationFailedEvent(room, improvement, reply.errorCode));
				OnSyncerror();
			});
			return true;
		}

		/// <summary>
		/// Sends the room's current improvement list to the server; no local state is changed.
		/// Returns false only for an unknown room.
		/// </summary>
		public bool UpdateInternalLayout(string roomId)
		{
			Update();

			RoomModel room = _roomsWarehouse.Find(roomId);
			if (room == null)
			{
				return false;
			}

			CallUpdateInternalLayout callUpdateInternalLayout = _zenject.Resolve<CallUpdateInternalLayout>();
			callUpdateInternalLayout.RoomModel = room;
			callUpdateInternalLayout.Improvements = room.Improvements;
			callUpdateInternalLayout.Time = _roomController.time;
			
			callUpdateInternalLayout.Call((reply) =>
			{
				_messageBus.Notify(new RoomLayoutUpdatedEvent(room));
			}, (reply) =>
			{
				_messageBus.Notify(new RoomOperationFailedEvent(room, "UPDATE_LAYOUT", reply.errorCode));
				OnSyncerror();
			});
			return true;
		}
		
		/// <summary>
		/// Joins the template id, the server timestamp, the user id and a random number. For
		/// example, template "lamp", timestamp 5000, user "u42" and draw 123456 give
		/// "lamp5000-u42-123456".
		/// </summary>
		public string GenerateRoomImprovementId(string userId, string improvementTemplateId)
		{
			string id =  improvementTemplateId + _serverTime.GetServerTimestamp() + "-" + userId + "-" + UnityEngine.Random.Range(100000, int.MaxValue);
			return id;
		}

		/// <summary>
		/// Makes an unregistered level-0 improvement with full level-0 health. It spends nothing.
		/// It returns null for an unknown template, or when the user holds less than the level-0
		/// cost.
		/// </summary>
		private RoomImprovement CreateImprovementPlaceholder(string templateId)
		{
			RoomImprovementStaticModel roomImprovementStaticModel = _gameStaticModel.GetRoomImprovement(templateId);
			if (roomImprovementStaticModel == null)
			{
				Debug.LogError("Missing improvement template with id " + templateId);
				return null;
			}

			string rscTokenId = roomImprovementStaticModel.build_resource[0];
			int buildCostToken = roomImprovementStaticModel.build_cost[0];
			
			// This check is shared by every creation path above, including Create and the instant
			// ones.
			if (_userController.GetResourceAmount(rscTokenId) < buildCostToken)
			{
				Debug.LogError("Failed to create improvement " + roomImprovementStaticModel + " due to a lack of resources" );
				return null;
			}

			RoomImprovementDynamicModel roomImprovementDynamicModel = new RoomImprovementDynamicModel
			{
				id = GenerateRoomImprovementId(_userController.Model.Id, roomImprovementStaticModel.id),
				level = 0,
				templateId = templateId
			};

			RoomImprovement roomImprovement = _roomImprovementFactory.Create(roomImprovementStaticModel, roomImprovementDynamicModel);
			roomImprovement.HealthPoints = roomImprovementStaticModel.hp[0];
			
			return roomImprovement;
		}
		/// <summary>
		/// Shows at most the two largest units, leaving the second out when it is zero. 90061 s
		/// gives "1d 1h", 86400 gives "1d", 3660 gives "1h 1m", and 90 gives "1m 30s".
		/// </summary>
		public string FormatBuildingTime(int remainingTime)
		{
			TimeSpan time = TimeSpan.FromSeconds(remainingTime);
			string text = string.Empty;
			
			// Each branch is chosen by the largest unit that is not zero.
			if (time.Duration().Days > 0)
			{
				string secondTime = time.Hours > 0 ? string.Format(" {0}h", time.Hours) : string.Empty;
				text = string.Format("{0}{1}", string.Format("{0}d", time.Days), secondTime);
			}
			else if (time.Duration().Hours > 0)
			{
				string secondTime = time.Minutes > 0 ? string.Format(" {0}m", time.Minutes) : string.Empty;
				text = string.Format("{0}{1}", string.Format("{0}h", time.Hours), secondTime);
			}
			else if (time.Duration().Minutes > 0)
			{
				string secondTime = time.Seconds > 0 ? string.Format(" {0}s", time.Seconds) : string.Empty;
				text = string.Format("{0}{1}", string.Format("{0}m", time.Minutes), secondTime);
			}
			
			// Under one minute only seconds are shown: 59 gives "59s" and 0 gives "0s".
			if (string.IsNullOrEmpty(text))
			{
				text = string.Format("{0}", time.Duration().Seconds > 0 ? string.Format("{0}s", time.Seconds) : "0s");
			}

			return text;
		}
	}
}
