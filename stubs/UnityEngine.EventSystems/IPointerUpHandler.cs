// Stand-in for UnityEngine.EventSystems.IPointerUpHandler (Unity UI, not rebuilt).
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
