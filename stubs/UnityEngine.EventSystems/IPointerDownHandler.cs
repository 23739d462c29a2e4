// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (Unity UI, not rebuilt).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
