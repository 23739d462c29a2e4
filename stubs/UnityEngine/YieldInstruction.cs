// Stand-in for UnityEngine.YieldInstruction (Unity engine, not rebuilt): what a coroutine can wait on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
