/*
 * TurnOn sets up every BoostAreaOfEffect among the children, inactive ones included, then plays
 * each. Each gets this radio's range and music duration.
 */
using UnityEngine;
using Zaltanix.Zombies.Gameplay.AreaOfEffect;

namespace Zaltanix.Zombies.Views.Weapons
{
    public class RadioView : MonoBehaviour
    {
        public float MusicDuration { get; set; }
        public float Range { get; set; }
        public BoostAreaOfEffect[] BoostAreasOfEffect => GetComponentsInChildren<BoostAreaOfEffect>(true);

        public void TurnOn()
        {
            foreach (BoostAreaOfEffect area in BoostAreasOfEffect)
            {
                area.Range = Range;
                area.Duration = MusicDuration;
                // Cycles is the duration rounded to the nearest whole number with a minimum of
                // one; e.g. 4.6 gives 5 and 0.3 gives 1.
                area.Cycles = Mathf.Max(1, Mathf.RoundToInt(MusicDuration));
                area.Play();
            }
        }
    }
}
