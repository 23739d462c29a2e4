// Stand-in for UnityEngine.UI.CanvasScaler (Unity UI, not rebuilt): its reference resolution is 1920x1080; nothing
// is scaled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution => new Vector2(1920f, 1080f);
    }
}
