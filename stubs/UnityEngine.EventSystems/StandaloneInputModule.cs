// Stand-in for UnityEngine.EventSystems.StandaloneInputModule (Unity UI, not rebuilt): pointer and key events are
// not generated (the host calls the UI components directly).
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : UIBehaviour
    {
    }
}
