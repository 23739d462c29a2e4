/*
 * Asks the base camp view to optimize its rendering and completes in the same call, so this step
 * never waits on anything.
 */
using Zaltanix.Zombies.Controllers.BaseCamps;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskOptimizeBaseCamp : Task
    {
        [Inject] private BaseCampController _baseCampController;
        
        protected override void DoStart()
        {
            _baseCampController.View.OptimizeRendering();
            Complete();
        }
    }   
}
