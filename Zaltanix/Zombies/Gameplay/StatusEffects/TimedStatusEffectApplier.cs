/*
 * Base for status effects that expire on their own. Apply starts a countdown from Duration, and
 * Update ticks it each frame, calling Remove when it reaches zero. Reapplying replaces the current
 * effect rather than stacking it.
 */
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Skills.Actions;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Gameplay.StatusEffects
{
    public abstract class TimedStatusEffectApplier : MonoBehaviour, IStatusEffectApplier
    {
        [Inject] protected IMessageBus messageBus;

        public abstract EStatusEffect Status { get; }

        public float Duration { get; set; }

        public bool IsApplied { get; private set; }
        public ITargeteable Target { get; private set; }
        public float Value { get; private set; }
        public float RemainingTime { get; private set; }

        public void Apply(ITargeteable target, float value = 0f)
        {
            if (!IsValidTarget(target)) return;
            // Undoes the previous value directly through the hook, with no removed event. A
            // reapply therefore leaves one effect active, at the new value and with a fresh timer.
            if (IsApplied) RemoveEffect(Target, Value);

            Target = target;
            Value = value;
            IsApplied = true;
            RemainingTime = Duration;

            ApplyEffect(target, value);

            messageBus.Notify(new AppliedStatusEffectEvent(target, this));
        }

        public void Remove(ITargeteable target, float value = 0f)
        {
            IsApplied = false;
            // A value of -1 marks the timer as stopped, so Update stops counting down.
            RemainingTime = -1f;

            RemoveEffect(target, value);

            messageBus.Notify(new RemovedStatusEffectEvent(target, this));
        }

        private void Update()
        {
            if (!IsApplied) return;

            // A Duration of 0 expires on the next frame. A negative Duration never counts down, so
            // the effect stays on until Remove is called.
            if (RemainingTime < 0) return;

            RemainingTime -= UnityEngine.Time.deltaTime;
            if (RemainingTime <= 0)
            {
                Remove(Target, Value);
            }
        }

        protected abstract void ApplyEffect(ITargeteable target, float value);

        protected abstract void RemoveEffect(ITargeteable target, float value);

        public abstract bool IsValidTarget(ITargeteable target);
    }
}
