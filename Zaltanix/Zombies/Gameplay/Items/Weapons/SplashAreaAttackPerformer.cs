/*
 * Area attack that strikes every enemy of the source within range of where the target stood. It
 * repeats damageIntervals times, spaced by duration divided by that count, rather than hitting the
 * target alone.
 */
using System.Collections;
using UnityEngine;
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Systems;
using Zenject;

namespace Zaltanix.Zombies.Gameplay.Items.Weapons
{
    public class SplashAreaAttackPerformer : MonoBehaviour, IAttackPerformer
    {
        public int minDamage;
        public int maxDamage;
        public int damageIntervals;
        public float duration;
        public float range;

        [Inject] private FactionsSystem _factionsSystem;

        private float _interval;

        public void Initialize()
        {
            // Must run before attacks, or the spacing stays 0. The divisor is at least 1: a
            // duration of 3 with 4 intervals waits 0.75 s between strikes.
            _interval = duration / Mathf.Max(damageIntervals, 1);
        }

        public void Attack(ITargeteable source, ITargeteable target, int damage)
        {
            // The centre is taken from the target's position at this moment, so later strikes hit
            // that spot even if the target moves.
            StartCoroutine(Splash(source, target.Position));
        }

        private IEnumerator Splash(ITargeteable source, Vector3 center)
        {
            for (int i = 0; i < damageIntervals; i++)
            {
                foreach (ITargeteable enemy in SightLogic.FindEnemies(_factionsSystem, center, range, source.Faction))
                    enemy.Health.ApplyDamage(source, Random.Range(minDamage, maxDamage + 1));
                yield return new WaitForSeconds(_interval);
            }
        }
    }
}
