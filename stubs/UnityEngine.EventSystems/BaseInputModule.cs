// Stand-in for UnityEngine.EventSystems.BaseInputModule (Unity UI, not rebuilt): the base of input modules; no
// device input is read.
namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
        public EventSystem eventSystem => GetComponent<EventSystem>();

        public abstract void Process();

        public virtual void UpdateModule()
        {
        }

        public virtual bool IsModuleSupported() => true;

        public virtual bool ShouldActivateModule() => enabled && gameObject.activeInHierarchy;

        public virtual void ActivateModule()
        {
        }

        public virtual void DeactivateModule()
        {
        }

        public virtual bool IsPointerOverGameObject(int pointerId) => false;
    }
}
