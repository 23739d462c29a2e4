// Stand-in for UnityEngine.EventSystems.IDragHandler (Unity UI, not rebuilt).
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
