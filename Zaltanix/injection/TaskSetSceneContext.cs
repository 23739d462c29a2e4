/*
 * Task that hands its scene context to InjectionSystem and completes at once; leaving the field
 * null clears the container.
 */
using Zenject;

namespace zaltanix.injection
{
    public class TaskSetSceneContext : zaltanix.taskmanager.Task
    {
        public SceneContext sceneContext;

        protected override void DoStart()
        {
            InjectionSystem.UpdateContext(sceneContext);
            Complete();
        }
    }
}
