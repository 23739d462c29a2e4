using UnityEngine;
using UnityEngine.SceneManagement;
using zaltanix.taskmanager;

namespace zaltanix.kernel
{
    /// <summary>
    /// Restarts by running the inactivity tasks and then reloading the active scene. _isInactive
    /// lets the tasks start only once per restart.
    /// </summary>
    public class RestartManager
    {
        public bool isMinimizedCheckDisabled { get; set; }
        public bool isInactivityCheckDisabled { get; set; }

        private float _lastInputTime;
        private float _pauseTime;
        private bool _isInactive;

        // Called by the scene each frame: no input for longer than the inactivity time runs the inactivity tasks.
        public void Update( TaskManager inactivityTasks, float inactivityTime )
        {
            // Only a press of mouse button 0 resets the idle clock.
            if( Input.GetMouseButtonDown( 0 ) )
                _lastInputTime = Time.time;
            else if( !isInactivityCheckDisabled && Time.time - _lastInputTime > inactivityTime )
                RunInactivityTasks( inactivityTasks, "inactive" );
        }

        // Called by the scene when the application is paused and resumed: back after longer than the inactivity time, the same.
        public void OnApplicationPause( bool paused, TaskManager inactivityTasks, float inactivityTime )
        {
            // The pause is measured with realtimeSinceStartup because Time.time does not advance
            // while the game is paused.
            if( paused )
                _pauseTime = Time.realtimeSinceStartup;
            else if( !isMinimizedCheckDisabled && Time.realtimeSinceStartup - _pauseTime > inactivityTime )
                RunInactivityTasks( inactivityTasks, "minimized" );
        }

        private void RunInactivityTasks( TaskManager inactivityTasks, string reason )
        {
            // Update keeps calling this every frame while the tasks run, so the flag stops a
            // second start.
            if( _isInactive )
                return;

            _isInactive = true;
            Debug.Log( "#Restart# " + reason + " too long, running " + inactivityTasks.name );
            // Restart is the completion callback, so it runs only after the last task completes.
            inactivityTasks.Run( Restart );
        }

        public void Restart()
        {
            // The flag and the idle clock are reset so that the reloaded scene does not restart at
            // once.
            _isInactive = false;
            _lastInputTime = Time.time;
            Debug.Log( "#Restart# reloading " + SceneManager.GetActiveScene().name );
            SceneManager.LoadScene( SceneManager.GetActiveScene().name );
        }
    }
}
