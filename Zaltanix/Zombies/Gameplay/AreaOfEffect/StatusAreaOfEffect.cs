/*
 * Puts a status effect on targets in range, through either the legacy state API or the newer
 * status API, as chosen by _useLegacyStatus. When affectsOwner is set, the owner holds the status
 * from OnStart to OnFinish. Other targets get it when they enter and at each cycle start, and lose
 * it when they leave and at each cycle end.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Gameplay.StatusEffects;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Behaviours;
using UnityEngine;

namespace Zaltanix.Zombies.Gameplay.AreaOfEffect
{
    public class StatusAreaOfEffect : AreaOfEffect
    {
        [SerializeField] private EStatusEffect statusEffect;
        /// <summary>
        /// Passed as the third argument of ApplyStatus; the legacy path passes 0 in its place.
        /// </summary>
        [SerializeField] private float value;
        
        [Header("Legacy")]
        [SerializeField] private bool _useLegacyStatus = true;
        public StatusEffectLogic.EState state;
        /// <summary>
        /// Passed as the duration to both apply calls; defaults to float.MaxValue.
        /// </summary>
        public float statusEffectDuration = float.MaxValue;
        public bool affectsOwner = true;

        protected override void OnTargetEnter(ITargeteable target)
        {
            this.ApplyEffect(target);
        }

        protected override void OnTargetLeave(ITargeteable target)
        {
            this.RemoveEffect(target);
        }

        protected override void OnStart()
        {
            if (this.affectsOwner && this.Owner != null)
                this.ApplyEffect(this.Owner);
        }

        protected override void OnFinish()
        {
            if (this.affectsOwner && this.Owner != null)
                this.RemoveEffect(this.Owner);
        }

        protected override void OnCycleStart(int cycle)
        {
            // The owner is not skipped here; if it is already affected, ApplyEffect ignores it
            // unless stackableEffect is set.
            List<ITargeteable> targets = this.TargetTracker.GetTargetsInRange();
            foreach (ITargeteable target in targets)
            {
                this.ApplyEffect(target);
            }
        }

        protected override void OnCycleFinish(int cycle)
        {
            // Copied because RemoveEffect changes AffectedTargets while iterating; the owner is
            // kept so it holds the status until OnFinish.
            List<ITargeteable> currentTargets = new List<ITargeteable>(this.AffectedTargets);
            foreach (ITargeteable target in currentTargets)
            {
                if (target == this.Owner) continue;
                this.RemoveEffect(target);
            }
        }

        protected override void ApplyEffectImplementation(ITargeteable target)
        {
            if (_useLegacyStatus)
            {
                target.StatusEffect.Apply(this.state, this.statusEffectDuration, 0f);
            }
            else
            {
                target.StatusEffect.ApplyStatus(statusEffect, statusEffectDuration, value);
            }
        }

        protected override void RemoveEffectImplementation(ITargeteable target)
        {
            if (_useLegacyStatus)
            {
                target.StatusEffect.CancelEffect(state);
            }
            else
            {
                target.StatusEffect.RemoveStatus(statusEffect);
            }
        }
    }
}
