/*
 * Switches the Locomotion component on or off and sets its speed from the MovementSpeed stat total
 * of the CharacterView on the same object. The Locomotion property looks the component up on every
 * access.
 */
using UnityEngine;
using Zaltanix.Zombies.Gameplay.Stats;
using Zaltanix.Zombies.Utils.Behaviours;

namespace Zaltanix.Zombies.Views.Characters
{
    public class MovementController : MonoBehaviour
    {
        public Locomotion Locomotion => GetComponent<Locomotion>();

        public void ToggleMovementLogic(bool enabled)
        {
            Locomotion.enabled = enabled;
        }

        public void RefreshMovementSpeed()
        {
            // Needs CharacterView.Stats already assigned; CharacterView.Show sets it before
            // calling this.
            Locomotion.SetCurrentMovementSpeed(GetComponent<CharacterView>().Stats.GetStatTotal(CharacterStats.EStat.MovementSpeed));
        }
    }
}
