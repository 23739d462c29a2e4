/*
 * Finds every active TaskInitTutorial in the loaded scenes, stops each one and then completes.
 */
using zaltanix.taskmanager;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskStopAllTutorials : Task
    {
        protected override void DoStart()
        {
            var tutorials = UnityEngine.Object.FindObjectsOfType<TaskInitTutorial>();
            if (tutorials != null)
            {
                foreach (var t in tutorials)
                {
                    t.StopTutorial();
                }
            }
            Complete();
        }
    }
}
