// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI, not rebuilt): `current` is the last enabled event
// system; it keeps the selected object, and alreadySelecting is true only while a selection change is in progress.
// No pointer input is processed.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> Systems = new List<EventSystem>();

        private GameObject _firstSelected;
        private bool _sendNavigationEvents = true;
        private int _pixelDragThreshold = 10;
        [System.NonSerialized] private GameObject _currentSelected;
        [System.NonSerialized] private bool _selecting;

        public static EventSystem current
        {
            get => Systems.Count > 0 ? Systems[Systems.Count - 1] : null;
            set
            {
                if (value == null || !Systems.Remove(value))
                    return;
                Systems.Add(value);
            }
        }

        public GameObject firstSelectedGameObject
        {
            get => _firstSelected;
            set => _firstSelected = value;
        }

        public GameObject currentSelectedGameObject => _currentSelected;

        public bool alreadySelecting => _selecting;

        public bool sendNavigationEvents
        {
            get => _sendNavigationEvents;
            set => _sendNavigationEvents = value;
        }

        public int pixelDragThreshold
        {
            get => _pixelDragThreshold;
            set => _pixelDragThreshold = value;
        }

        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, null);

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (_selecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }

            _selecting = true;
            _currentSelected = selected;
            _selecting = false;
        }

        public bool IsPointerOverGameObject() => false;

        public bool IsPointerOverGameObject(int pointerId) => false;

        protected override void Start()
        {
            if (_firstSelected != null && _currentSelected == null)
                SetSelectedGameObject(_firstSelected);
        }

        protected override void OnEnable()
        {
            Systems.Remove(this);
            Systems.Add(this);
        }

        protected override void OnDisable()
        {
            Systems.Remove(this);
        }

        internal static void ResetAll() => Systems.Clear();
    }
}
