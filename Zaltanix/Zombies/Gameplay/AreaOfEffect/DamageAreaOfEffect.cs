/*
 * Damages targets while they stay in the area, harder the longer each has been inside. Each target
 * gets a TargetTimeInfo on entering, and Tick advances its time on every playing frame. At each
 * cycle start ApplyEffect runs for every registered target, and CalculateDamage maps that time
 * through DamageSpeed to a value between MinDamage and MaxDamage. Leaving removes the effect and
 * the record; OnFinish removes the effect from all affected targets and zeroes their times.
 * Because OnCycleFinish leaves AffectedTargets as they are, a target is hit again on later cycles
 * only when stackableEffect is set.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Behaviours;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Gameplay.AreaOfEffect
{
    public class DamageAreaOfEffect : AreaOfEffect
    {
        /// <summary>
        /// Per-target record of the time spent in the area and the fx attached to that target.
        /// </summary>
        private class TargetTimeInfo
        {
            public ITargeteable target;
            public float time;
            public OneShotFx fx;
        }

        [Inject]
        private OneShotFXSystem _oneShotFxSystem;
        
        /// <summary>
        /// Name passed to the fx system; when empty, no fx is played on targets.
        /// </summary>
        public string fxOnTarget;

        public int MinDamage { get; set; }
        public int MaxDamage { get; set; }
        /// <summary>
        /// Sampled with the time inside divided by the whole Duration, not by the cycle length.
        /// </summary>
        public AnimationCurve DamageSpeed { get; set; }

        private List<TargetTimeInfo> _targetTimeInfos;

        protected override void OnTargetEnter(ITargeteable target)
        {
            this.RegisterTarget(target);
        }

        protected override void OnTargetLeave(ITargeteable target)
        {
            this.UnregisterTarget(target);
        }

        protected override void OnStart()
        {
            // Created on the first Play and kept across later runs.
            if (this._targetTimeInfos == null)
            {
                this._targetTimeInfos = new List<TargetTimeInfo>();
            }
        }

        protected override void OnFinish()
        {
            foreach (TargetTimeInfo targetTimeInfo in this._targetTimeInfos)
            {
                // Times are reset but the records stay, so targets still inside start again from
                // the beginning of the curve on the next Play.
                targetTimeInfo.time = 0.0f;
            }

            List<ITargeteable> currentTargets = new List<ITargeteable>(this.AffectedTargets);
            foreach (ITargeteable target in currentTargets)
            {
                this.RemoveEffect(target);
            }
        }

        protected override void OnCycleStart(int cycle)
        {
            foreach (TargetTimeInfo targetTimeInfo in this._targetTimeInfos)
            {
                this.ApplyEffect(targetTimeInfo.target);
            }
        }

        protected override void OnCycleFinish(int cycle)
        {
        }

        protected override void ApplyEffectImplementation(ITargeteable target)
        {
            int damage = this.CalculateDamage(target);
            float health = target.Health.ApplyDamage(this.Owner, damage);

            TargetTimeInfo targetTimeInfo = this.FindTargetTimeInfo(target);

            // Only one fx exists per target; it spawns 1.5 units above the target and is parented
            // to its AI controller so it follows the target.
            if (targetTimeInfo.fx == null && !string.IsNullOrEmpty(this.fxOnTarget))
            {
                targetTimeInfo.fx =
                    this._oneShotFxSystem.Play(this.fxOnTarget, target.Position + Vector3.up * 1.5f);
                targetTimeInfo.fx.transform.SetParent(target.AiController.transform);
            }

            // A returned value below 1 removes the effect and announces TargetLeaves; this happens
            // inside ApplyEffect, so EffectRemovedEvent is published before the EffectAppliedEvent
            // for the same hit.
            if (health < 1)
            {
                this.RemoveEffect(target);
                this.messageBus.Notify(new TargetLeaves(this, target));
            }
        }

        protected override void RemoveEffectImplementation(ITargeteable target)
        {
            var targetTimeInfo = this.FindTargetTimeInfo(target);
            if (targetTimeInfo == null)
            {
                return;
            }

            if (targetTimeInfo.fx != null)
            {
                // The fx is handed back under the fx system before it stops, and the reference is
                // cleared so the next application spawns a new one.
                targetTimeInfo.fx.transform.SetParent(this._oneShotFxSystem.transform);
                targetTimeInfo.fx.Stop();
                targetTimeInfo.fx = null;
            }
        }

        protected override void Tick(float deltaTime)
        {
            foreach (TargetTimeInfo targetTimeInfo in this._targetTimeInfos)
            {
                if(targetTimeInfo == null) continue;
                targetTimeInfo.time += deltaTime;
            }
        }

        private TargetTimeInfo FindTargetTimeInfo(ITargeteable target)
        {
            foreach (TargetTimeInfo targetTimeInfo in this._targetTimeInfos)
            {
                if (targetTimeInfo == null)
                {
                    continue;
                }
                if (targetTimeInfo.target == target)
                {
                    return targetTimeInfo;
                }
            }
            return null;
        }

        private void RegisterTarget(ITargeteable target)
        {
            TargetTimeInfo targetTimeInfo = this.FindTargetTimeInfo(target);
            // Re-entering keeps the existing record but restarts its time.
            if (targetTimeInfo != null)
            {
                targetTimeInfo.time = 0.0f;
            }
            else
            {
                targetTimeInfo = new TargetTimeInfo {target = target, time = 0.0f};
                this._targetTimeInfos.Add(targetTimeInfo);
            }
        }

        private void UnregisterTarget(ITargeteable target)
        {
            // The effect is removed before the record, since RemoveEffectImplementation needs the
            // record to find the fx.
            this.RemoveEffect(target);
            TargetTimeInfo targetTimeInfo = this.FindTargetTimeInfo(target);
            if (targetTimeInfo != null)
            {
                this._targetTimeInfos.Remove(targetTimeInfo);
            }
        }

        private int CalculateDamage(ITargeteable target)
        {
            TargetTimeInfo targetTimeInfo = this.FindTargetTimeInfo(target);
            // Mathf.Lerp clamps the curve value to 0..1. Example: MinDamage 10, MaxDamage 30,
            // Duration 4 and a time of 2 give t 0.5; with a linear curve Lerp gives 20, floored to
            // 20.
            float t = targetTimeInfo.time / Duration;

            t = DamageSpeed.Evaluate(t);
            return Mathf.FloorToInt(Mathf.Lerp(this.MinDamage, this.MaxDamage, t));
        }
    }
}
