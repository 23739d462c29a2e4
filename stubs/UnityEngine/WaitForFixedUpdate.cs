// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine, not rebuilt): resumes a coroutine after FixedUpdate.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
