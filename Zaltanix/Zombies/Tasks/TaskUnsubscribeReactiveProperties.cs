/*
 * Makes the user controller drop all of its local subscriptions, then completes in the same call.
 */
using zaltanix.taskmanager;
using zaltanix.corebase.user;
using Zenject;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskUnsubscribeReactiveProperties : Task 
    {
        [Inject] private UserController _userController;

        protected override void DoStart()
        {
            _userController.UnSubscribeLocalAll();
            Complete();
        }
    }
}
