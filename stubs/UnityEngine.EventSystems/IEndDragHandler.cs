// Stand-in for UnityEngine.EventSystems.IEndDragHandler (Unity UI, not rebuilt).
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
