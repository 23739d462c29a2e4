using System;
using UnityEngine;

namespace zaltanix.taskmanager
{
    public abstract class Task : MonoBehaviour
    {
        protected bool dontRunAgain;

        private Action _onComplete;

        public bool IsRunning { get; private set; }
        public bool HasRun { get; private set; }

        public void Run( Action onComplete )
        {
            if( HasRun && dontRunAgain )
            {
                onComplete();
                return;
            }

            HasRun = true;
            IsRunning = true;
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
            if( !IsRunning )
                return;

            IsRunning = false;
            Debug.Log( "#Task# " + GetType().Name + " completed" );

            var onComplete = _onComplete;
            _onComplete = null;
            onComplete?.Invoke();
        }
    }
}
