// Stand-in for UnityEngine.UI.VerticalLayoutGroup (Unity UI, not rebuilt): nothing is laid out.
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
