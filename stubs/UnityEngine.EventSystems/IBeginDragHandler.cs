// Stand-in for UnityEngine.EventSystems.IBeginDragHandler (Unity UI, not rebuilt).
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
