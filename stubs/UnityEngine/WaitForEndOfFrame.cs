// Stand-in for UnityEngine.WaitForEndOfFrame (Unity engine, not rebuilt): resumes a coroutine after the frame's updates.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
