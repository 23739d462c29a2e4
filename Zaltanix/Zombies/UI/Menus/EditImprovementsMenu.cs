/*
 * Editor screen for the improvements in one room. Callers set the room and target with SetTarget
 * before showing the menu. ShowMenu hands both to the improvements editor controller, and the room
 * view it returns is passed back on save, cancel, hide and click. A rotate button tracks the
 * selected improvement every frame by projecting its world position into this menu's rect. Save
 * and cancel both return the base camp view to management mode.
 */
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.UI.Menus
{
    public class EditImprovementsMenu : Menu
    {

        [Inject]
        private BaseCampController _baseCampController;
        [Inject]
        private RoomImprovementsController _roomImprovementsController;
        [Inject]
        private RoomImprovementsEditorController _roomImprovementsEditorController;

        [SerializeField]
        RectTransform _rotateButtonTransform;

        private Transform _objectInGameSceneToFollow;
        private RoomImprovementView _improvementSelected;

        private GameObject _rotateButtonObject;
        private RectTransform _rectTransform;
        private Camera _camera;
        private RoomView _roomTargetView;

        /// <summary>
        /// Setting a view selects it and shows the rotate button over it; setting null hides the
        /// button. The button object is fetched here in case InitializeMenu has not run yet.
        /// </summary>
        public RoomImprovementView ObjectInSceneToFollow
        {
            set
            {
                _improvementSelected = value;
                if (_improvementSelected == null)
                {
                    _objectInGameSceneToFollow = null;
                }
                else
                {
                    _objectInGameSceneToFollow = _improvementSelected.transform;
                }
                if (_rotateButtonObject == null)
                {
                    _rotateButtonObject = _rotateButtonTransform.gameObject;
                }
                _rotateButtonObject.SetActive(_objectInGameSceneToFollow != null);
                UpdateRotateButtonPosition();
            }
        }

        public RoomModel RoomToShow { get; private set; }

        public string TargetGagdet { get; private set; }

        protected override void InitializeMenu()
        {
            _rotateButtonObject = _rotateButtonTransform.gameObject;
            _rectTransform = this.GetComponent<RectTransform>();
            // Camera.main is cached once; WorldToUIPoint projects with this camera.
            _camera = Camera.main;
        }

        public void SetTarget(RoomModel roomToShow, string targetGagdet)
        {
            RoomToShow = roomToShow;
            TargetGagdet = targetGagdet;
        }

        protected override void CleanMenu()
        {
            Debug.LogError("CleanMenu");
        }

        protected override void ShowMenu()
        {
            // Without a room the editor is not initialized, and _roomTargetView keeps whatever
            // value it had before.
            if (RoomToShow == null)
            {
                Debug.LogError("Trying to show room improvements menu without a target room!");
                return;
            }
            _roomTargetView = _roomImprovementsEditorController.Initialize(RoomToShow, TargetGagdet);
            _rotateButtonObject.SetActive(_objectInGameSceneToFollow != null);
        }
        public void OnSaveChangesButtonClicked()
        {
            _roomImprovementsEditorController.SaveChanges(_roomTargetView);
            _baseCampController.View.EnterManagementMode();
        }

        public void OnCancelChangesButtonClicked()
        {
            _roomImprovementsEditorController.CancelChanges(_roomTargetView);
            _baseCampController.View.EnterManagementMode();
        }



        protected override void HideMenu()
        {
            _roomImprovementsEditorController.OnHideMenu(_roomTargetView);
        }

        public void ClickOnRoom(Vector2 position)
        {
            // Clicks are ignored until ShowMenu has produced a room view.
            if (_roomTargetView == null)
            {
                Debug.Log("RoomView for target room doesn't exist!!");
                return;
            }
            _roomImprovementsEditorController.EditImprovementOnClick(RoomToShow, position);
        }

        public void Update()
        {
            UpdateRotateButtonPosition();
        }

        private void UpdateRotateButtonPosition()
        {
            // Skips positioning when nothing is selected or when the button is not active in the
            // hierarchy.
            if (_objectInGameSceneToFollow != null && _rotateButtonObject != null && _rotateButtonObject.activeInHierarchy)
            {
                _rotateButtonTransform.localPosition = WorldToUIPoint(_objectInGameSceneToFollow.position);
            }
        }

        public void OnRotateButtonClick()
        {
            // Rotation is handed to the selected improvement's own view.
            if(_improvementSelected != null)
            {
                _improvementSelected.OnRotateButtonClick();
            }
            else
            {
                Debug.Log("Rotate button Clicked without an improvement selected");
            }
        }

        /// <summary>
        /// Maps viewport coordinates, which run from 0 to 1 across the camera, onto the menu rect
        /// with its center as the origin, then moves y up by 250. For example, with a rect of 800
        /// by 600 and viewport (0.75, 0.5): x = 600 - 400 = 200 and y = 300 - 300 + 250 = 250.
        /// </summary>
        private Vector2 WorldToUIPoint(Vector3 position)
        {
            Vector2 viewportPosition = _camera.WorldToViewportPoint(position);

            Vector2 output = new Vector2(((viewportPosition.x * _rectTransform.rect.size.x) - _rectTransform.rect.size.x * 0.5f), ((viewportPosition.y * _rectTransform.rect.size.y) - _rectTransform.rect.size.y * 0.5f) + 250);
            return output;
        }
    }
}
