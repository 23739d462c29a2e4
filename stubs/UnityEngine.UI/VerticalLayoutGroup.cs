// Stand-in for UnityEngine.UI.VerticalLayoutGroup (Unity UI, not rebuilt): nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour
    {
    }
}
