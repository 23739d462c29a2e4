// Stand-in for UnityEngine.UI.LayoutRebuilder (Unity UI, not rebuilt): there is no layout to rebuild.
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing; Unity lays out the children of layoutRoot at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
