/*
 * Gives targets in range a flat and a percentage modifier on one character stat. The owner keeps
 * the boost from OnStart to OnFinish. Other targets receive it when they enter and at each cycle
 * start, and lose it when they leave or at each cycle end.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Gameplay.Stats;
using Zaltanix.Zombies.Model.Skills.Actions;

namespace Zaltanix.Zombies.Gameplay.AreaOfEffect
{
    public class BoostAreaOfEffect : AreaOfEffect
    {
        /// <summary>
        /// Passed to StackFlatModifier on apply and to UnstackFlatModifier with the same value on
        /// removal.
        /// </summary>
        public float boostFlat;
        public float boostFactor;
        public CharacterStats.EStat stat;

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
            if (this.Owner != null) this.ApplyEffect(this.Owner);
        }

        protected override void OnFinish()
        {
            if (this.Owner != null) this.RemoveEffect(this.Owner);
        }

        protected override void OnCycleStart(int cycle)
        {
            List<ITargeteable> targets = this.TargetTracker.GetTargetsInRange();
            foreach (ITargeteable target in targets)
            {
                // The owner is skipped because it already holds the boost for the whole run.
                if (target == this.Owner) continue;
                this.ApplyEffect(target);
            }
        }

        protected override void OnCycleFinish(int cycle)
        {
            // Copied because RemoveEffect changes AffectedTargets during the loop.
            List<ITargeteable> currentTargets = new List<ITargeteable>(this.AffectedTargets);
            foreach (ITargeteable target in currentTargets)
            {
                if (target == this.Owner) continue;
                this.RemoveEffect(target);
            }
        }

        protected override void ApplyEffectImplementation(ITargeteable target)
        {
            Views.Characters.CharacterView character = target as Views.Characters.CharacterView;
            // A target that is not a CharacterView is still recorded in AffectedTargets but gets
            // no modifier.
            if (character == null) return;
            character.Stats.StackFlatModifier(this.stat, this.boostFlat);
            character.Stats.StackPercentageModifier(this.stat, this.boostFactor);
        }

        protected override void RemoveEffectImplementation(ITargeteable target)
        {
            Views.Characters.CharacterView character = target as Views.Characters.CharacterView;
            if (character == null) return;
            character.Stats.UnstackFlatModifier(this.stat, this.boostFlat);
            character.Stats.UnstackPercentageModifier(this.stat, this.boostFactor);
        }

    }

}
