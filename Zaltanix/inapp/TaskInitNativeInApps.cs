/*
 * Startup task that initializes the injected in-app system, completes immediately and is flagged
 * not to run again.
 */
using Zenject;

namespace zaltanix.inapp
{
	public class TaskInitNativeInApps : zaltanix.taskmanager.Task
	{
		[Inject]
		protected INativeInAppSystem inAppSystem;
		protected override void DoStart()
		{
			dontRunAgain = true;
			inAppSystem.Initialize();
			Complete();
		}
	}
}
