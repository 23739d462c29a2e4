// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI, not rebuilt): the base of UI components, with Unity's
// overridable messages.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unity's UIBehaviour also declares virtual Awake and OnDestroy; there are none here to
    /// override.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
