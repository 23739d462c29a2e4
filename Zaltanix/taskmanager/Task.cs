/*
 * A step that TaskManager runs: Run keeps the callback and calls DoStart, which completes at once
 * unless it is overridden. Complete acts only while the task is running, so each run calls back at
 * most once. With dontRunAgain set, later runs call back at once.
 */
using System;
using UnityEngine;

namespace zaltanix.taskmanager
{
    public abstract class Task : MonoBehaviour
    {
        protected bool dontRunAgain;

        private Action _onComplete;

        private bool _isRunning;
        private bool _hasRun;

        public void Run( Action onComplete )
        {
            if( _hasRun && dontRunAgain )
            {
                onComplete();
                return;
            }

            _hasRun = true;
            _isRunning = true;
            _onComplete = onComplete;

            Debug.Log( "#Task# " + GetType().Name + " started" );
            DoStart();
        }

        protected virtual void DoStart()
        {
            Complete();
        }

        protected void Complete()
        {
            if( !_isRunning )
                return;

            _isRunning = false;
            Debug.Log( "#Task# " + GetType().Name + " completed" );

            // The callback is cleared before it is called, so a callback that runs this task again
            // keeps its new callback.
            var onComplete = _onComplete;
            _onComplete = null;
            onComplete?.Invoke();
        }
    }
}
