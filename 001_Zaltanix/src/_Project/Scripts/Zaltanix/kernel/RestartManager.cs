using UnityEngine;
using UnityEngine.SceneManagement;

namespace zaltanix.kernel
{
    public class RestartManager
    {
        public bool isMinimizedCheckDisabled { get; set; }
        public bool isInactivityCheckDisabled { get; set; }

        public void Restart()
        {
            Debug.Log( "#Restart# reloading " + SceneManager.GetActiveScene().name );
            SceneManager.LoadScene( SceneManager.GetActiveScene().name );
        }
    }
}
