// Stand-in for UnityEngine.UI.HorizontalLayoutGroup (Unity UI, not rebuilt): nothing is laid out.
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
