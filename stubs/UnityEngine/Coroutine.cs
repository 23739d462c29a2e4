// Stand-in for UnityEngine.Coroutine (Unity engine, not rebuilt): a running IEnumerator and what it waits on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs the routine and any IEnumerator it yields on one stack, stepping until a yield says
    /// what to wait for; the loop then asks CanResume in each phase. Resuming happens on a later
    /// frame at the earliest. A thrown exception is logged and ends the coroutine, as does a null
    /// or inactive owner.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum EWait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Other
        }

        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal EWait wait;
        internal object waitingOn;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
        }

        internal bool CanResume(EWait phase)
        {
            if (done)
                return false;
            if (phase == EWait.EndOfFrame || phase == EWait.FixedUpdate)
                return wait == phase;
            if (wait == EWait.EndOfFrame || wait == EWait.FixedUpdate || Time.frameCount <= yieldFrame)
                return false;
            switch (wait)
            {
                case EWait.Seconds:
                    return Time.time >= resumeTime;
                case EWait.Other:
                    return waitingOn is Coroutine other ? other.done : !(waitingOn is AsyncOperation op) || op.isDone;
                default:
                    return true;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                if (_stack.Count == 0 || owner == null || !owner.gameObject.activeInHierarchy)
                {
                    done = true;
                    return;
                }

                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }

                if (done)
                    return;
                if (!moved)
                {
                    _stack.Pop();
                    continue;
                }

                object current = top.Current;
                yieldFrame = Time.frameCount;
                waitingOn = null;
                switch (current)
                {
                    case IEnumerator nested:
                        _stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.done)
                            continue;
                        wait = EWait.Other;
                        waitingOn = other;
                        return;
                    case WaitForSeconds seconds:
                        wait = EWait.Seconds;
                        resumeTime = Time.time + seconds.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        wait = EWait.EndOfFrame;
                        return;
                    case WaitForFixedUpdate _:
                        wait = EWait.FixedUpdate;
                        return;
                    case AsyncOperation operation:
                        wait = EWait.Other;
                        waitingOn = operation;
                        return;
                    default:
                        wait = EWait.NextFrame;
                        return;
                }
            }
        }
    }
}
