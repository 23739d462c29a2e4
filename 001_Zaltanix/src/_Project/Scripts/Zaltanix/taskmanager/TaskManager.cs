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

        public void Run()
        {
            RunFrom( 0 );
        }

        private void RunFrom( int index )
        {
            if( index >= tasks.Count )
            {
                Debug.Log( "#Task# all tasks completed" );
                return;
            }

            tasks[ index ].Run( () => RunFrom( index + 1 ) );
        }
    }
}
