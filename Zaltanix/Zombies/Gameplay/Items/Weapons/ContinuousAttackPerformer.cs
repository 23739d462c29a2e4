/*
 * Deals damage as a timed series of hits spread over duration, each scaled along damageSpeed
 * between minDamage and maxDamage. Further attacks are ignored until duration plus attackCooldown
 * has passed.
 */
using DG.Tweening;
using Zaltanix.Zombies.Model.Skills.Actions;
using UnityEngine;

namespace Zaltanix.Zombies.Gameplay.Items.Weapons
{
    public class ContinuousAttackPerformer : MonoBehaviour, IAttackPerformer
    {
        public AnimationCurve damageSpeed;
        public float attackCooldown = 1.0f;
        public int damageIntervals = 6;

        [HideInInspector]
        public float minDamage;

        [HideInInspector]
        public float maxDamage;
        
        [HideInInspector]
        public float duration;

        private float _readyTime;

        public void Attack(ITargeteable source, ITargeteable target, int damage)
        {
            if (Time.time < _readyTime) return;
            _readyTime = Time.time + duration + attackCooldown;

            Sequence sequence = DOTween.Sequence();
            for (int i = 0; i < damageIntervals; i++)
            {
                // With 6 intervals the curve is sampled at 0, 0.2, 0.4, 0.6, 0.8 and 1, and the
                // hits are duration/6 apart.
                float t = damageSpeed.Evaluate(i / Mathf.Max(1f, damageIntervals - 1));
                sequence.AppendCallback(() =>
                {
                    // Hits are skipped once the target is dead, but the sequence keeps running.
                    if (target.Health.IsAlive)
                        target.Health.ApplyDamage(source, Mathf.Lerp(minDamage, maxDamage, t));
                });
                sequence.AppendInterval(duration / damageIntervals);
            }
            sequence.Play();
        }
    }
}
