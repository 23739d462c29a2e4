/*
 * Startup task that copies the tutorial state into IsPlaying and completes at once; StopTutorial
 * can clear that flag later.
 */
using UnityEngine;
using Zaltanix.Zombies.Systems.Tutorial;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskInitTutorial : Task
    {
        [Inject] private TutorialSystem _tutorialSystem;

        public bool IsPlaying { get; private set; }

        protected override void DoStart()
        {
            // IsPlaying is true only when the injected system reports the tutorial as unfinished.
            IsPlaying = !_tutorialSystem.IsTutorialFinished;
            // Complete is called in the same step, so this task never waits on anything.
            Complete();
        }

        public void StopTutorial()
        {
            // Logs only on a real stop; the flag is cleared either way, so repeated calls are
            // harmless.
            if (IsPlaying)
                Debug.Log("#Tutorial# stopped");
            IsPlaying = false;
        }
    }
}
