// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (Unity UI, not rebuilt).
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
