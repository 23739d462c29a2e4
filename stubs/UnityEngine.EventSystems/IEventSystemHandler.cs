// Stand-in for UnityEngine.EventSystems.IEventSystemHandler (Unity UI, not rebuilt): the marker of UI event handlers.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
