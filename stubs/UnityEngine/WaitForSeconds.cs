// Stand-in for UnityEngine.WaitForSeconds (Unity engine, not rebuilt): resumes a coroutine after scaled seconds.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
