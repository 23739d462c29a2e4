/*
 * Gate for a tutorial step keyed by an id. It can be enabled only once the tutorial system reports
 * finished and the id's flag in player prefs is unset; Enable sets that flag and logs it.
 */
using UnityEngine;
using Zaltanix.Zombies.Systems.Tutorial;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Tutorial
{
    public class TutorialController
    {
        private readonly string _id;

        [Inject] private TutorialSystem _tutorialSystem;

        public TutorialController(string id)
        {
            _id = id;
        }

        public bool CanBeEnabled()
        {
            return _tutorialSystem.IsTutorialFinished && !PlayerPrefsX.GetBool(_id);
        }

        public void Enable()
        {
            PlayerPrefsX.SetBool(_id, true);
            Debug.Log("#Tutorial# " + _id + " enabled");
        }
    }
}
