/*
 * Gives placement feedback while a room is moved on the base-camp grid: it frames the room with
 * arrow markers, takes a green and a red overlay from pools keyed by room size, and follows the
 * room's SnappedDragOverGrid. Show must run first. It lifts the room out of the layout and places
 * it back so the dragger's starting cell can be read, then subscribes to drag events. Each snapped
 * move re-places the room in the base-camp model and re-runs the validity checks, which decides
 * the overlay shown. SaveChanges commits the room and frees this view, and Clean returns the
 * overlays and unsubscribes.
 */
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Rooms;
using zaltanix.buildings;
using Zaltanix.Zombies.States.MainScene;
using Zaltanix.Zombies.Systems.Facilities;
using Zaltanix.Zombies.Systems.Rooms;
using UnityEngine;
using Zenject;
using Zaltanix.Zombies.Model.Registry;
using zaltanix.lib.register;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Views.Rooms
{
	public class RoomBuilderView : View<RoomBuilder>
	{
		[Header("References")]
		public Transform	leftArrowContainer;
		public Transform	rightArrowContainer;
		public Transform	bottomArrowContainer;
		public Transform	topArrowContainer;

		[Header("Parameters")]
		public float		cellWidth;
		public float		cellHeight;
		public float		arrowsDepthOffset;
		public Color		validColor;
		public Color		invalidColor;

		[Inject] protected BaseCampController				baseCampController;
		[Inject] protected RoomController					roomController;
		[Inject] private RoomSystem							_roomSystem;
		[Inject] protected BuildingsController				_buildingsController;
		[Inject] private RoomBuilderController				_roomBuilderController;

		private BuildingState _buildingState;

		[Inject(Id = "greenOverlayPool")] private PoolByType _greenOverlayPool;
		[Inject(Id = "redOverlayPool")] private PoolByType _redOverlayPool;

		public RoomView EditedRoomView { get; private set; }

		private GameObject _greenOverlay;
		private GameObject _redOverlay;

		protected SnappedDragOverGrid	dragger;
		private RoomView				_previousEditedRoomView;
		private Vector2					_originalPosition;
		/// <summary>
		/// True from Show until Clean; OnPositionChanged ignores moves outside that window.
		/// </summary>
		private bool					_isEditing;
		/// <summary>
		/// Grid cell the room occupied before the latest move, used to restore the underground tile
		/// there.
		/// </summary>
		private Vector2					_lastGridPosition;

		public void Initialize(float cellWidth, float cellHeight)
		{
			this.cellWidth = cellWidth;
			this.cellHeight = cellHeight;
		}

		protected override void Show(RoomBuilder model)
		{
			_isEditing = true;
			_previousEditedRoomView = EditedRoomView;
			EditedRoomView = roomController.FindView(model.room);

			if (EditedRoomView == null)
			{
				Debug.LogWarning("Could not find view for room " + model.room + " while trying to show the room editor.");
				return;
			}

			dragger = EditedRoomView.GetComponent<SnappedDragOverGrid>();

			// Anchors this view half a cell left of the room view; the arrow positions below are
			// measured from this point.
			transform.position = EditedRoomView.transform.position - transform.right * cellWidth / 2;

			// Arrows sit at the midpoints of the room's four edges, all pushed forward by
			// arrowsDepthOffset. Example: Width 2, Height 1 and cells of 4 by 3 give left (0,
			// 1.5), right (8, 1.5), bottom (4, 0) and top (4, 3) along this view's right and up
			// axes.
			leftArrowContainer.position = transform.position + transform.up * model.room.Height * cellHeight / 2 + transform.forward * arrowsDepthOffset;
			rightArrowContainer.position = transform.position + transform.right * model.room.Width * cellWidth + transform.up * (model.room.Height / 2f) * cellHeight + transform.forward * arrowsDepthOffset;
			bottomArrowContainer.position = transform.position + transform.right * model.room.Width * cellWidth / 2 + transform.forward * arrowsDepthOffset;
			topArrowContainer.position = transform.position + transform.right * model.room.Width * cellWidth / 2 + transform.up * model.room.Height * cellHeight + transform.forward * arrowsDepthOffset;

			// Pool key is "orchard" for Orchard rooms, otherwise the footprint, such as "3x2" for
			// Width 3 and Height 2.
			string name;
			if (model.room is Orchard)
				name = "orchard";
			else
				name = model.room.Width + "x" + model.room.Height;

			// Overlays are taken from the pools only when none is held, so repeated Show calls
			// reuse them until Clean frees them.
			if (_greenOverlay == null)
			{
				_greenOverlay = _greenOverlayPool.Provide(name);
			}
			if (_redOverlay == null)
			{
				_redOverlay = _redOverlayPool.Provide(name);
			}

			_greenOverlay.transform.SetParent(transform);
			_redOverlay.transform.SetParent(transform);

			_greenOverlay.transform.position = baseCampController.View.mouseToGrid.ConvertToWorldPosition(model.room.X, model.room.Y);
			_redOverlay.transform.position = baseCampController.View.mouseToGrid.ConvertToWorldPosition(model.room.X, model.room.Y);

			// The room is taken out of the layout before the dragger's cell is read as the
			// original. It is then placed back at its model coordinates with the last argument
			// false, so the layout and walls match the edited room before the first validity
			// check.
			EditedRoomView.MakeMovable();
			baseCampController.RemoveRoom(baseCampController.View.Model, EditedRoomView.Model, false);
			_originalPosition = dragger.GridPosition;
			_lastGridPosition = _originalPosition;
			baseCampController.PlaceRoom(baseCampController.View.Model, Model.room, model.room.X, model.room.Y, false);
			baseCampController.RefreshExteriorWalls(baseCampController.View.Model);
			UpdateOverlay(IsChangeValid());
			dragger.OnDragEnd += OnDragEnd;
			dragger.OnPositionChanged += OnPositionChanged;
		}

		/// <summary>
		/// Clears the overlay references after freeing them so the next Show takes new ones; relies
		/// on dragger having been set by Show.
		/// </summary>
		public override void Clean()
		{
			_redOverlayPool.Free(_redOverlay);
			_greenOverlayPool.Free(_greenOverlay);
			_redOverlay = null;
			_greenOverlay = null;
			dragger.OnDragEnd -= OnDragEnd;
			dragger.OnPositionChanged -= OnPositionChanged;
			_isEditing = false;
		}

		/// <summary>
		/// Commits only when IsChangeValid passes. The room is removed and its snapped cell is
		/// found by rounding the view's position raised half a cell. With goingToImprovement it is
		/// placed back as the same room (last argument true); otherwise a new room is created from
		/// its template there. Walls, connectivity and paths are then refreshed before the view is
		/// freed. When the change is invalid it returns false and changes nothing.
		/// </summary>
		public bool SaveChanges(bool goingToImprovement)
		{
			if (IsChangeValid())
			{
				baseCampController.RemoveRoom(baseCampController.View.Model, EditedRoomView.Model, false);
				Vector2 gridPosition = baseCampController.View.mouseToGrid.ConvertToGridPositionRounded(EditedRoomView.transform.position + Vector3.up * cellHeight / 2);
				if (goingToImprovement)
				{
					baseCampController.PlaceRoom(baseCampController.View.Model, EditedRoomView.Model, gridPosition, true);
				}
				else
				{
					baseCampController.CreateRoom(baseCampController.View.Model, EditedRoomView.Model.Template, gridPosition);
				}
				baseCampController.RefreshExteriorWalls(baseCampController.View.Model);
				baseCampController.CheckLayoutConnectivity(baseCampController.View.Model);
				baseCampController.UpdatePath();

				_roomBuilderController.FreeView(this);
				return true;
			}
			else
			{
				Debug.Log("Invalid change, so changes should not be saved.");
			}
			return false;
		}

		/// <summary>
		/// Takes the edited room out of the layout and restores the underground tile under its last
		/// cell; this view is not freed here.
		/// </summary>
		public void CancelChanges()
		{
			baseCampController.RemoveRoom(baseCampController.View.Model, Model.room, false);
			baseCampController.RefreshExteriorWalls(baseCampController.View.Model);
			baseCampController.ShowUndergroundTile(baseCampController.View.Model, _lastGridPosition, EditedRoomView.Model.Width, EditedRoomView.Model.Height);
		}

		/// <summary>
		/// Connectivity is recomputed first so CanBeReached sees the current layout. The checks run
		/// as foundations, reachability, then fit, and the first failure returns false.
		/// </summary>
		public virtual bool IsChangeValid()
		{
			baseCampController.CheckLayoutConnectivity(baseCampController.View.Model);
			Vector2 gridPosition = dragger.GridPosition;
			if (!baseCampController.CheckRoomFoundations(baseCampController.View.Model, EditedRoomView.Model.Building.Template, gridPosition))
			{
				return false;
			}
			if (!baseCampController.CanBeReached(baseCampController.View.Model, EditedRoomView.Model))
			{
				return false;
			}
			if (!baseCampController.FitsIn(baseCampController.View.Model, EditedRoomView.Model, gridPosition))
			{
				return false;
			}
			return true;
		}

		private void UpdateOverlay(bool isValid)
		{
			if (isValid)
			{
				_greenOverlay.gameObject.SetActive(true);
				_redOverlay.gameObject.SetActive(false);
			}
			else
			{
				_redOverlay.gameObject.SetActive(true);
				_greenOverlay.gameObject.SetActive(false);
			}
		}

		private void OnDragEnd(Vector2 gridPosition)
		{
		}

		/// <summary>
		/// When an overlay is held, the room is moved in the model by a remove followed by a place.
		/// The tile at the previous cell is shown before the new one is hidden, so cells shared by
		/// both footprints end hidden. Validity is then re-evaluated. The last position and this
		/// view's anchor are updated in every case.
		/// </summary>
		private void OnPositionChanged(Vector2 gridPosition)
		{
			if (!_isEditing)
			{
				return;
			}

			if (_redOverlay != null || _greenOverlay != null)
			{
				baseCampController.RemoveRoom(baseCampController.View.Model, Model.room, false);
				baseCampController.PlaceRoom(baseCampController.View.Model, Model.room, gridPosition, false);
				baseCampController.RefreshExteriorWalls(baseCampController.View.Model);
				baseCampController.ShowUndergroundTile(baseCampController.View.Model, _lastGridPosition, Model.room.Width, Model.room.Height);
				baseCampController.HideUndergroundTile(baseCampController.View.Model, gridPosition, Model.room.Width, Model.room.Height);
				EditedRoomView.RefreshImprovements();
				UpdateOverlay(IsChangeValid());
			}

			_lastGridPosition = gridPosition;

			transform.position = EditedRoomView.transform.position - transform.right * cellWidth / 2;
		}
	}
}
