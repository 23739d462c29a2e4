/*
 * Sets the application's target frame rate to 60 and completes at once.
 */
using zaltanix.taskmanager;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskSetupGraphics : Task
    {
        protected override void DoStart()
        {
            UnityEngine.Application.targetFrameRate = 60;
            Complete();
        }
    }
}
