/*
 * Moves a room by dragging it over the base-camp grid. Show binds to the room's view and its
 * SnappedDragOverGrid. Each snapped move re-places the room in the base-camp model, parks it in
 * limbo when placement fails, refreshes walls, tiles and the room view, and re-validates. It then
 * scans every grid cell: a valid room with an open editor has that editor saved, and an invalid
 * room gets an unfocused editor of its own. A drag end saves when valid, and OnSaved and OnMoved
 * report to listeners.
 */
using System.Linq;
using zaltanix.lib.register;
using zaltanix.vfx;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Registry;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Module.MonsterAttackScene.EnumTypes;
using Zaltanix.Zombies.Systems.Communication;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Utils.Input;
using UnityEngine;
using Zenject;
using System.Collections.Generic;

namespace Zaltanix.Zombies.Views.Rooms
{
	public class RoomEditorView : View<RoomEditor>
	{
		public delegate void RoomEditorViewEvent(RoomEditorView view);
		/// <summary>
		/// Shared no-op delegate, so OnSaved and OnMoved can be invoked without a null check.
		/// </summary>
		private static RoomEditorViewEvent DefaultAction = delegate { };
		public RoomEditorViewEvent OnSaved = DefaultAction;
		public RoomEditorViewEvent OnMoved = DefaultAction;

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

		[Inject] protected BaseCampController	baseCampController;
		[Inject] protected RoomController		roomController;
		[Inject] protected RoomEditorController	roomEditorController;
		[Inject] private AudioSystem			_audioSystem;
		[Inject] protected DiContainer			_zenject;

		/// <summary>
		/// Samples the grid half a cell right and half a cell up from this view. Show anchors the
		/// view half a cell left of the room, so with cellWidth 4 and the room at x 10 the view
		/// sits at 8 and the sample lands at 10 before rounding.
		/// </summary>
		public Vector2 GridPosition
		{
			get { return baseCampController.View.mouseToGrid.ConvertToGridPositionRounded(transform.position + Vector3.right * cellWidth / 2 + Vector3.up * cellHeight / 2); }
		}

		protected RoomView				editedRoomView;
		protected SnappedDragOverGrid	dragger;
		private RoomView				_previousEditedRoomView;
		private Vector2					_originalPosition;
		private bool					_isEditing;
		private Vector2					_lastGridPosition;
		private bool					_isFocused;
		/// <summary>
		/// Set by IgnoreInputDuringThisFrame and cleared only when the next OnDragEnd consumes it.
		/// </summary>
		private bool					_ignoreInput;

		public void EnterDragMode()
		{
			dragger.EnterDragMode();
		}

		public void IgnoreInputDuringThisFrame()
		{
			_ignoreInput = true;
		}

		public void Initialize(float cellWidth, float cellHeight)
		{
			this.cellWidth = cellWidth;
			this.cellHeight = cellHeight;
		}

		protected override void Show(RoomEditor model)
		{
			_isEditing = true;
			_previousEditedRoomView = editedRoomView;
			editedRoomView = roomController.FindView(model.room);
			
			if (editedRoomView == null)
			{
				Debug.LogWarning("Could not find view for room " + model.room + " while trying to show the room editor.");
				return;
			}

			dragger = editedRoomView.GetComponent<SnappedDragOverGrid>();

			editedRoomView.Select();
			transform.position = editedRoomView.transform.position - transform.right * cellWidth / 2;

			// Focus places the arrows from this view's position, so the anchor must be set before
			// it runs.
			if (model.focused)
			{
				Focus();
			}
			else
			{
				LoseFocus();
			}

			// The starting cell is kept for CancelChanges and serves as the first previous tile
			// position.
			_originalPosition = dragger.GridPosition;
			_lastGridPosition = _originalPosition;
			dragger.OnDragEnd += OnDragEnd;
			dragger.OnPositionChanged += OnPositionChanged;
			UpdateOverlay(IsChangeValid(dragger.GridPosition));
		}

		/// <summary>
		/// Assumes Show got past its room lookup, so dragger and editedRoomView are set.
		/// </summary>
		public override void Clean()
		{
			leftArrowContainer.gameObject.SetActive(false);
			rightArrowContainer.gameObject.SetActive(false);
			bottomArrowContainer.gameObject.SetActive(false);
			topArrowContainer.gameObject.SetActive(false);

			dragger.OnDragEnd -= OnDragEnd;
			dragger.OnPositionChanged -= OnPositionChanged;

			editedRoomView.ResetState();
			editedRoomView.Deselect();
			_isEditing = false;
		}

		/// <summary>
		/// A null model counts as saved. On success the room is placed with the last argument true,
		/// this editor is freed, the room view is made static, and OnSaved fires unless
		/// triggerEvent is false. On failure nothing changes and false is returned.
		/// </summary>
		public bool SaveChanges(bool triggerEvent = true)
		{
			if (this.Model == null) { return true; }

			Vector2 gridPosition = this.GridPosition;
			bool isValid = IsChangeValid(gridPosition);
			
			if (isValid)
			{
				baseCampController.PlaceRoom(baseCampController.View.Model, editedRoomView.Model, GridPosition, true);
				roomEditorController.FreeView(this);
				editedRoomView.MakeStatic();
				
				if (triggerEvent) { OnSaved(this); }
				return true;
			}
			return false;
		}

		/// <summary>
		/// Puts the room view back on its original cell. The cell is converted to world space, the
		/// current z is kept, and half a grid cell is added on x; the model's X and Y take the
		/// truncated original cell.
		/// </summary>
		public void CancelChanges()
		{
			Vector3 worldCoordinateTransform = baseCampController.View.mouseToGrid.ConvertToWorldPosition(_originalPosition);
			worldCoordinateTransform.z = transform.position.z; // In case the z coordinate is changed.
			worldCoordinateTransform += Vector3.right * baseCampController.View.mouseToGrid.cellWidth/2;
			editedRoomView.Model.X = (int) _originalPosition.x;
			editedRoomView.Model.Y = (int) _originalPosition.y;
			editedRoomView.transform.position = worldCoordinateTransform;
			editedRoomView.RefreshBuildingInfo();
			
			baseCampController.ShowUndergroundTile(baseCampController.View.Model, _lastGridPosition, editedRoomView.Model.Width, editedRoomView.Model.Height);
			roomEditorController.FreeView(this);
		}

		/// <summary>
		/// Connectivity is recomputed first so the reachability check sees the current layout; the
		/// first failing check returns false.
		/// </summary>
		public bool IsChangeValid(Vector2 gridPosition)
		{
			baseCampController.CheckLayoutConnectivity(baseCampController.View.Model);
			if (!baseCampController.CheckRoomFoundations(baseCampController.View.Model, editedRoomView.Model.Building.Template, gridPosition))
			{
				return false;
			}
			if (!baseCampController.FitsIn(baseCampController.View.Model, editedRoomView.Model, gridPosition))
			{
				return false;
			}
			if (!baseCampController.CanBeReached(baseCampController.View.Model, editedRoomView.Model))
			{
				return false;
			}
			return true;
		}
		
		public bool IsBeingEdited()
		{
			return _isEditing;
		}

		/// <summary>
		/// A drag end saves the change, unless IgnoreInputDuringThisFrame asked for this one to be
		/// skipped.
		/// </summary>
		private void OnDragEnd(Vector2 gridPosition)
		{
			if (_ignoreInput)
			{
				_ignoreInput = false;
				return;
			}
			
			SaveChanges();
		}

		private void OnPositionChanged(Vector2 gridPosition)
		{
			if (!_isEditing)
			{
				Debug.Log("RoomModel editor is not in edit mode, so it won't change position");
				return;
			}

			// Positions outside the grid drop the move; the upper bounds still accept x equal to
			// Width and y equal to Height.
			if (gridPosition.x < 0 || gridPosition.x > baseCampController.View.Model.Width) { return; }
			if (gridPosition.y < 0 || gridPosition.y > baseCampController.View.Model.Height) { return; }

			baseCampController.RemoveRoom(baseCampController.View.Model, base.Model.room, false);
			bool validPosition = baseCampController.PlaceRoom(baseCampController.View.Model, Model.room, gridPosition, false);
			
			// Room was placed in limbo
			if (!validPosition)
			{
				// The room is kept in limbo under the rejected cell so CheckLimbo can retry it.
				baseCampController.PutRoomInLimbo(baseCampController.View.Model, Model.room.Id, gridPosition);
			}

			_audioSystem.Play("UI-MoveBuilding");
			baseCampController.RefreshExteriorWalls(baseCampController.View.Model);
			// The old footprint's tile is shown before the new one is hidden, so overlapping cells
			// end hidden.
			baseCampController.ShowUndergroundTile(baseCampController.View.Model, _lastGridPosition, Model.room.Width, Model.room.Height);
			baseCampController.HideUndergroundTile(baseCampController.View.Model, gridPosition, Model.room.Width, Model.room.Height);
			editedRoomView.RefreshImprovements();
			editedRoomView.RefreshBuildingInfo();

			bool isValid = IsChangeValid(dragger.GridPosition);
			UpdateOverlay(isValid);

			// Moving an unfocused editor focuses it, which shows its arrows.
			if (!_isFocused)
			{
				Focus();
			}

			transform.position = editedRoomView.transform.position - transform.right * cellWidth / 2;
			
			_lastGridPosition = gridPosition;

			bool checkLimboAgain = false;
			while (checkLimboAgain)
			{
				checkLimboAgain = CheckLimbo();
			}
			// Re-checks every other room after the move; see CheckRoomPosition(int, int).
			CheckRoomsPosition();
			OnMoved(this);
		}

		private void UpdateOverlay(bool isValid)
		{
			if (isValid)
			{
				editedRoomView.AsValid();
			}
			else
			{
				editedRoomView.AsInvalid();
			}
		}

		/// <summary>
		/// Arrows go to the midpoints of the room's four edges, measured from this view's anchor
		/// and pushed forward by arrowsDepthOffset. For example, Width 2 with cellWidth 4 puts the
		/// right arrow 8 units along this view's right axis.
		/// </summary>
		public void Focus()
		{
			leftArrowContainer.gameObject.SetActive(true);
			rightArrowContainer.gameObject.SetActive(true);
			bottomArrowContainer.gameObject.SetActive(true);
			topArrowContainer.gameObject.SetActive(true);
			
			leftArrowContainer.position = transform.position + transform.up * Model.room.Height * cellHeight / 2 + transform.forward * arrowsDepthOffset;
			rightArrowContainer.position = transform.position + transform.right * Model.room.Width * cellWidth + transform.up * (Model.room.Height / 2f) * cellHeight + transform.forward * arrowsDepthOffset;
			bottomArrowContainer.position = transform.position + transform.right * Model.room.Width * cellWidth / 2 + transform.forward * arrowsDepthOffset;
			topArrowContainer.position = transform.position + transform.right * Model.room.Width * cellWidth / 2 + transform.up * Model.room.Height * cellHeight + transform.forward * arrowsDepthOffset;
			
			editedRoomView.MakeMovable();
			_isFocused = true;
		}

		public void LoseFocus()
		{
			leftArrowContainer.gameObject.SetActive(false);
			rightArrowContainer.gameObject.SetActive(false);
			bottomArrowContainer.gameObject.SetActive(false);
			topArrowContainer.gameObject.SetActive(false);
			_isFocused = false;
		}

		/// <summary>
		/// Tries to restore limbo rooms that are no longer in the base. The first room that places
		/// successfully refreshes the walls and the edited view and returns false. A failed attempt
		/// puts the room back in limbo. It returns true when none were placed.
		/// </summary>
		private bool CheckLimbo()
		{
			var limbo = baseCampController.GetLimbo(baseCampController.View.Model);

			foreach (KeyValuePair<RoomModel, Vector2> data in limbo)
			{
				RoomModel roomFromLimbo = baseCampController.GetRoomFromLimbo(baseCampController.View.Model, data.Value);
				if (baseCampController.View.Model.GetRoomById(data.Key.Id) == null)
				{
					bool validPosition = baseCampController.PlaceRoom(baseCampController.View.Model, roomFromLimbo, data.Value, true);
					if (!validPosition)
						baseCampController.PutRoomInLimbo(baseCampController.View.Model, roomFromLimbo.Id, data.Value);
					else
					{
						baseCampController.RefreshExteriorWalls(baseCampController.View.Model);
						editedRoomView.RefreshImprovements();
						editedRoomView.RefreshBuildingInfo();
						UpdateOverlay(true);
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Visits every cell of the base grid, so a room covering several cells is checked once per
		/// cell.
		/// </summary>
		private void CheckRoomsPosition()
		{
			for (int i = 0; i < baseCampController.View.Model.Width; i++)
			{
				for (int j = 0; j < baseCampController.View.Model.Height; j++)
				{
					CheckRoomPosition(i, j);
				}
			}
		}

		private void CheckRoomPosition(RoomModel room, Vector2 gridPosition)
		{
			CheckRoomPosition(room, (int) gridPosition.x, (int) gridPosition.y);
		}

		private void CheckRoomPosition(RoomModel room, int x, int y)
		{
			bool[,] checkedMatrix = new bool[baseCampController.View.Model.Width, baseCampController.View.Model.Height];
			CheckRoomPosition(room, x, y, checkedMatrix);
		}
		
		/// <summary>
		/// Spreads from a room to its neighbours: left at x - 1, right at x + Width, above at y +
		/// Height and below at y - 1. Each visited cell is marked in checkedMatrix. A null room, a
		/// cell outside the grid or a cell already visited ends that branch.
		/// </summary>
		private void CheckRoomPosition(RoomModel room, int x, int y, bool[,] checkedMatrix)
		{
			if (room == null) { return; }
			if (x < 0 || x >= checkedMatrix.GetLength(0)) { return;}
			if (y < 0 || y >= checkedMatrix.GetLength(1)) { return; }
			if (checkedMatrix[x, y]) { return; } // Already checked this point
				
			CheckRoomPosition(x, y);
			checkedMatrix[x, y] = true;
			
			RoomModel neighbour = baseCampController.GetRoom(baseCampController.View.Model, x - 1, y);
			CheckRoomPosition(neighbour, x - 1, y, checkedMatrix);

			neighbour = baseCampController.GetRoom(baseCampController.View.Model, x + room.Width, y);
			CheckRoomPosition(neighbour, x + room.Width, y, checkedMatrix);

			neighbour = baseCampController.GetRoom(baseCampController.View.Model, x, y + room.Height);
			CheckRoomPosition(neighbour, x, y + room.Height, checkedMatrix);
			
			neighbour = baseCampController.GetRoom(baseCampController.View.Model, x, y - 1);
			CheckRoomPosition(neighbour, x, y - 1, checkedMatrix);
		}
		
		private bool CheckRoomPosition(Vector2 gridPosition)
		{
			return CheckRoomPosition((int) gridPosition.x, (int) gridPosition.y);
		}
		
		/// <summary>
		/// Returns true for empty cells, for the edited room and for this editor. Another room
		/// whose stored position is valid has its open editor saved, and that result is returned.
		/// An invalid room gets an unfocused editor if it has none. Every other case returns false.
		/// </summary>
		private bool CheckRoomPosition(int x, int y)
		{
			RoomModel room = baseCampController.GetRoom(baseCampController.View.Model, x, y);
			
			// Empty Space
			if (room == null) { return true; }
			
			// Myself
			if (room.Id == base.Model.room.Id) { return true; }
			
			// Other room
			if (IsRoomPositionValid(room))
			{
				RoomEditorView editor = roomEditorController.Find(i => i.room == room);
				
				// Myself again
				if (editor == this) { return true; }

				if (editor != null)
				{
					return editor.SaveChanges();
				}
			}
			else
			{
				RoomEditorView editor = roomEditorController.Find(i => i.room == room);
				if (editor == null)
				{
					RoomEditor instance = new RoomEditor(room, false);
					editor = roomEditorController.Show(instance);
				}
			}

			return false;
		}
		
		/// <summary>
		/// Judges the room at its stored X and Y rather than a dragged position, and requires both
		/// sound foundations and reachability.
		/// </summary>
		private bool IsRoomPositionValid(RoomModel room)
		{
			bool isFoundationValid = baseCampController.CheckRoomFoundations(baseCampController.View.Model, room.Building.Template, room.X, room.Y);
			bool canBeReached = baseCampController.View.Model.IsReachable(room.X, room.Y);
			return isFoundationValid && canBeReached;
		}
	}
}
