// Stand-in for UnityEngine.StaticBatchingUtility (Unity engine, not rebuilt): nothing is batched; the objects are
// only marked static.
namespace UnityEngine
{
    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot)
        {
            if (Object.IsNull(staticBatchRoot))
                return;
            staticBatchRoot.isStatic = true;
            foreach (Transform child in staticBatchRoot.transform)
                Combine(child.gameObject);
        }
    }
}
