// Stand-in for UnityEngine.AsyncOperation (Unity engine, not rebuilt): done after a set number of frames.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> doneWhen = () => true;

        public bool isDone => doneWhen();
    }
}
