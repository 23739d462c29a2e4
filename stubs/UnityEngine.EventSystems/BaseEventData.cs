// Stand-in for UnityEngine.EventSystems.BaseEventData (Unity UI, not rebuilt): the data of a UI event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem _eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            _eventSystem = eventSystem;
        }

        public bool used { get; private set; }

        public BaseInputModule currentInputModule => _eventSystem != null ? _eventSystem.currentInputModule : null;

        public GameObject selectedObject
        {
            get => _eventSystem != null ? _eventSystem.currentSelectedGameObject : null;
            set => _eventSystem?.SetSelectedGameObject(value, this);
        }

        public void Use() => used = true;

        public void Reset() => used = false;
    }
}
