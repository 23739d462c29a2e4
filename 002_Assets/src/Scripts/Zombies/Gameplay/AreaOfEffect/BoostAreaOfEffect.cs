using System.Collections.Generic;
using Zaltanix.Zombies.Gameplay.Stats;
using Zaltanix.Zombies.Model.Skills.Actions;

namespace Zaltanix.Zombies.Gameplay.AreaOfEffect
{
    public class BoostAreaOfEffect : AreaOfEffect
    {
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
                if (target == this.Owner) continue;
                this.ApplyEffect(target);
            }
        }

        protected override void OnCycleFinish(int cycle)
        {
            List<ITargeteable> currentTargets = new List<ITargeteable>(this.AffectedTargets);
            foreach (ITargeteable target in currentTargets)
            {
                if (target == this.Owner) continue;
                this.RemoveEffect(target);
            }
        }

        protected override void ApplyEffectImplementation(ITargeteable t)
        {
            Views.Characters.CharacterView target = t as Views.Characters.CharacterView;
            if (target == null) return;
            target.Stats.StackFlatModifier(this.stat, this.boostFlat);
            target.Stats.StackPercentageModifier(this.stat, this.boostFactor);
        }

        protected override void RemoveEffectImplementation(ITargeteable t)
        {
            Views.Characters.CharacterView target = t as Views.Characters.CharacterView;
            if (target == null) return;
            target.Stats.UnstackFlatModifier(this.stat, this.boostFlat);
            target.Stats.UnstackPercentageModifier(this.stat, this.boostFactor);
        }

    }

}
