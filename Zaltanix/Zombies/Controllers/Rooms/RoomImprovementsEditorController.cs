/*
 * Runs the in-room improvement editing mode. Initialize finds the room's view, can preselect one
 * improvement, and copies the improvements grid into _roomBackup. It also turns on mouse-to-grid
 * input, lays four gadget-sector markers per room cell and wires selection callbacks. SaveChanges
 * commits the layout and CancelChanges restores improvements from the backup; both branch on the
 * base camp's previous state ("Building" or "RoomInfo"). OnHideMenu removes the markers and input.
 * Initialize has to run first, because CancelChanges reads the backup and the selection callbacks
 * use the menu fetched there.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Model;
using Zaltanix.Zombies.Model.Edition;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Systems.Rooms;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using System.Collections.Generic;
using Zaltanix.Core.Game.Audio;
using UnityEngine;
using Zenject;

public class RoomImprovementsEditorController : MonoBehaviour
{
    [Inject] private RoomImprovementsController _roomImprovementsController;
    [Inject] private BaseCampController _baseCampController;
    [Inject] private RoomSystem _roomSystem;
    [Inject] private RoomController _roomController;
    [Inject] private RoomGadgetsSectorController _roomGadgetsSectorController;
    [Inject] private AudioSystem _audioSystem;
    [Inject] private OneShotFXSystem _fxSystem;
    [Inject] private zaltanix.ui.MenuProvider _menuProvider;

    #region Inner_References

    /// <summary>
    /// Marker transforms taken from the gadgets sector pool by Initialize; the list is cleared in
    /// OnHideMenu.
    /// </summary>
    private List<Transform> _gadgetsSectorGrid;
    /// <summary>
    /// Copy of the room's ImprovementsGrid at Initialize. It holds the same improvement objects,
    /// not clones, so CancelChanges can move each one back to the cell it held then.
    /// </summary>
    private RoomImprovement[,] _roomBackup;
    /// <summary>
    /// Currently selected improvement view, or null when nothing is selected.
    /// </summary>
    private RoomImprovementView _improvementView;
    private RoomView _roomToShow;
    private EditImprovementsMenu _editImprovementMenu;

    #endregion

    #region Public_Functions

    /// <summary>
    /// Returns the room's view, or null after logging, in which case no backup, markers or input
    /// are set up. A non-null targetGagdet selects the first improvement view whose template id
    /// matches it.
    /// </summary>
    public RoomView Initialize(RoomModel roomToShow,string targetGagdet)
    {
        _gadgetsSectorGrid = new List<Transform>();
        _roomGadgetsSectorController.Initialize();
        // The menu reference is stored whenever the provider calls back.
        _menuProvider.GetMenu<EditImprovementsMenu>("UI_EditImprovementsMenu", (menu) =>
        {
            _editImprovementMenu = menu;
        });

        _roomToShow = _roomController.FindView(roomToShow);
        if (_roomToShow == null)
        {
            Debug.Log("RoomView for target room doesn't exist!!");
            return null;
        }
        if (targetGagdet != null)
        {
            _improvementView = _roomToShow.RoomImprovementViews.Find(x => x.Model.Template.id == targetGagdet);
            if (_improvementView != null)
            {
                _improvementView.Select();
                OnImprovementSelected(_improvementView);
            }
        }

        //make backup of model
        _roomBackup = new RoomImprovement[_roomToShow.Model.ImprovementsGrid.GetLength(0), _roomToShow.Model.ImprovementsGrid.GetLength(1)]; 
        // Cell-by-cell copy; the references are shared with the live grid.
        for (int row = 0; row < _roomBackup.GetLength(0); row++)
        {
            for (int column = 0; column < _roomBackup.GetLength(1); column++)
            {
                _roomBackup[row,column] = _roomToShow.Model.ImprovementsGrid[row,column];
            }
        }

        _roomToShow.mouseToGrid.SubscribeToEvents();
        _roomToShow.mouseToGrid.gameObject.SetActive(true);

        // For each cell, row runs over Width and sets x, and column runs over Height and sets y.
        // The base is room position plus offset times SectorDimensions, moved left half a sector
        // and set on the mouse-to-grid z. Four markers are placed at the corners of a half-sector
        // square. Example: SectorDimensions (2,3), room X=1, Y=0, cell (0,0): base (2,0) becomes
        // (1,0), and markers go to (1,0), (2,0), (1,1.5) and (2,1.5).
        for (int row = 0; row < roomToShow.Width; row++)
        {
            for (int column = 0; column < roomToShow.Height; column++)
            {
                Vector3 worldPosition = Vector3.right * (roomToShow.X + row) * _roomController.SectorDimensions.x + Vector3.up * (roomToShow.Y + column) * _roomController.SectorDimensions.y;
                worldPosition.z = _roomToShow.mouseToGrid.transform.position.z;
                worldPosition.x -= _roomController.SectorDimensions.x * 0.5f;
                CreateGagdetSectionOnGrid(_roomToShow, worldPosition);
                CreateGagdetSectionOnGrid(_roomToShow, worldPosition + Vector3.right * _roomController.SectorDimensions.x * 0.5f);
                CreateGagdetSectionOnGrid(_roomToShow, worldPosition + Vector3.up * _roomController.SectorDimensions.y * 0.5f);
                CreateGagdetSectionOnGrid(_roomToShow, worldPosition + Vector3.right * _roomController.SectorDimensions.x * 0.5f + Vector3.up * _roomController.SectorDimensions.y * 0.5f);
            }
        }

        // Wiring the callbacks makes every later select or deselect update the menu's followed
        // object.
        foreach (var improvementView in _roomToShow.RoomImprovementViews)
        {
            improvementView.OnSelect = OnImprovementSelected;
            improvementView.OnDeselect = OnImprovementDeselected;
        }

        return _roomToShow;
    }

    #endregion

    #region Callbacks

    /// <summary>
    /// The view is stored before DeselectAll, which skips _improvementView, so the new selection
    /// survives; the menu then follows it.
    /// </summary>
    private void OnImprovementSelected(RoomImprovementView improvementView)
    {
        _improvementView = improvementView;
        DeselectAll();
        _editImprovementMenu.ObjectInSceneToFollow = improvementView;
    }

    /// <summary>
    /// With the selection cleared, DeselectAll deselects every view and the menu stops following.
    /// </summary>
    private void OnImprovementDeselected()
    {
        _improvementView = null;
        DeselectAll();
        _editImprovementMenu.ObjectInSceneToFollow = null;
    }

    /// <summary>
    /// OnDeselect is detached around each Deselect call. If Deselect raises it, it then cannot
    /// re-enter OnImprovementDeselected and clear the current selection.
    /// </summary>
    private void DeselectAll()
    {
        if (_roomToShow == null) return;
        foreach (var view in _roomToShow.RoomImprovementViews)
        {
            if (view != _improvementView)
            {
                view.OnDeselect = null;
                view.Deselect();
                view.OnDeselect = OnImprovementDeselected;
            }
        }
    }

    #endregion

    #region Private_Functions

    /// <summary>
    /// Takes a marker from the gadgets sector pool, parents it under the room view and records it;
    /// the pool gets its markers back in OnHideMenu through FreeAllViews.
    /// </summary>
    private void CreateGagdetSectionOnGrid(RoomView view, Vector3 position)
    {
        Transform GadgetSectorTransform = _roomGadgetsSectorController.pool.Provide().transform;
        GadgetSectorTransform.SetParent(view.transform);
        GadgetSectorTransform.position = position;
        _gadgetsSectorGrid.Add(GadgetSectorTransform);
    }

    #endregion

    #region Public_Functions

    /// <summary>
    /// Undoes Initialize's input and markers: clears the list, unsubscribes and hides the
    /// mouse-to-grid object, and returns the markers to the pool.
    /// </summary>
    public void OnHideMenu(RoomView roomView)
    {
        _gadgetsSectorGrid.Clear();
        roomView.mouseToGrid.UnsubscribeToEvents();
        roomView.mouseToGrid.gameObject.SetActive(false);
        _roomGadgetsSectorController.FreeAllViews();
    }

    /// <summary>
    /// After "Building", plays the build effect and sound at the room view and asks the base camp
    /// to create the room from the model's template, position and main improvement. After
    /// "RoomInfo", asks the room system to update the layout for the room Id. Any other state
    /// commits nothing.
    /// </summary>
    public void SaveChanges(RoomView roomView)
    {
        if (_improvementView != null)
        {
            _improvementView.Deselect();
        }
        switch (_baseCampController.View.statesController.PreviousStateId)
        {
            case "Building":
                Vector3 position = _baseCampController.View.mouseToGrid.ConvertToWorldPosition(roomView.Model.X, roomView.Model.Y);
                position.x += _baseCampController.View.mouseToGrid.cellWidth * roomView.Model.Width / 2;
                position.y += _baseCampController.View.mouseToGrid.cellHeight * roomView.Model.Height / 2;
                
                _fxSystem.Play("FX_BuildRoom", roomView.transform.position);
                _audioSystem.Play("UI-BuildRoom");
                _baseCampController.CreateRoom(_baseCampController.View.Model, roomView.Model.Template, roomView.Model.X, roomView.Model.Y, roomView.Model.MainImprovement);
                break;
            case "RoomInfo":
                _roomSystem.UpdateInternalLayout(roomView.Model.Id);
                break;
        }

        DeselectAll();
    }

    /// <summary>
    /// For each non-null backup cell, the improvement's view is found, its model X/Y is set back to
    /// that cell, and its view and pivot are refreshed. Example: backed up at (1,0), moved to
    /// (2,0): the model returns to X=1, Y=0, cell (2,0) is emptied and cell (1,0) holds it again.
    /// </summary>
    public void CancelChanges(RoomView roomView)
    {
        var model = roomView.Model;

        if (_improvementView != null)
        {
            _improvementView.Deselect();
        }

        for (int row = 0; row < _roomBackup.GetLength(0); row++)
        {
            for (int column = 0; column < _roomBackup.GetLength(1); column++)
            {
                if (_roomBackup[row, column] != null)
                {
                    var improvement = _roomImprovementsController.FindView(_roomBackup[row, column]);
                    if (improvement != null)
                    {
                        int x = improvement.Model.X;
                        int y = improvement.Model.Y;

                        improvement.Model.X = row;
                        improvement.Model.Y = column;
                        improvement.UpdateView(improvement.Model);
                        improvement.SetPivotPosition(new Vector2(row, column));

                        // The identity check stops a cell from being wiped when another restored
                        // improvement has already moved into it.
                        if (roomView.Model.ImprovementsGrid[x, y] == improvement.Model)
                            roomView.Model.ImprovementsGrid[x, y] = null;
                        roomView.Model.ImprovementsGrid[row, column] = _roomBackup[row, column];
                    }
                }
          }
        }
        
        // Cancelling a fresh build removes the room, refreshes base props and shows the
        // underground tiles again over the footprint of the model read at the start.
        switch (_baseCampController.View.statesController.PreviousStateId)
        {
            case "Building":
                _baseCampController.RemoveRoom(_baseCampController.View.Model,roomView.Model,true);
                _baseCampController.RefreshBaseProps(_baseCampController.View.Model);
                _baseCampController.ShowUndergroundTile(_baseCampController.View.Model, model.X, model.Y, model.Width, model.Height);
                break;
        }

        DeselectAll();
    }

    /// <summary>
    /// Bounds-checks the position against the improvements grid, warning and returning when it is
    /// outside. The int cast truncates, so (1.7, 0.2) selects cell (1,0); the improvement view
    /// found there is selected and becomes current.
    /// </summary>
    public void EditImprovementOnClick(RoomModel roomToShow,Vector2 position)
    {
        if (position.x >= roomToShow.ImprovementsGrid.GetLength(0) || position.x < 0	||
            position.y >= roomToShow.ImprovementsGrid.GetLength(1) || position.y < 0)
        {
            Debug.LogWarning("Invalid position for target room's ImprovementsGrid! " +position);
            return;
        }

        var improv = roomToShow.ImprovementsGrid[(int) position.x,(int)position.y];
        if (improv != null)
        {
            var improvView = _roomImprovementsController.FindView(improv);
            if (improvView != null)
            {
                improvView.Select();
                _improvementView = improvView;
            }
        }
    }
    #endregion
}
