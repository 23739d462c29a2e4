/*
 * Runs its task list in order, starting each task only after the previous one calls back, then
 * invokes the optional final callback. Unity's Start runs the list once without a callback. An
 * empty list calls back at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.taskmanager
{
    public class TaskManager : MonoBehaviour
    {
        public List< Task > tasks = new List< Task >();

        private void Start()
        {
            Run();
        }

        public void Run( Action onComplete = null )
        {
            RunFrom( 0, onComplete );
        }

        private void RunFrom( int index, Action onComplete )
        {
            if( index >= tasks.Count )
            {
                Debug.Log( "#Task# all tasks completed" );
                onComplete?.Invoke();
                return;
            }

            tasks[ index ].Run( () => RunFrom( index + 1, onComplete ) );
        }
    }
}
