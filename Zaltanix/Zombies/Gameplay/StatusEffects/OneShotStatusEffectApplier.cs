/*
 * Base for status effects that are applied and removed only by explicit calls, with no timer.
 * Apply records the target and value, runs the subclass hook, and announces the change on the
 * message bus. Remove clears the applied flag, runs the removal hook, and announces that.
 */
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Skills.Actions;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Gameplay.StatusEffects
{
	public abstract class OneShotStatusEffectApplier : MonoBehaviour, IStatusEffectApplier
	{
		[Inject] protected IMessageBus messageBus;

		public bool IsApplied { get; private set; }
		public ITargeteable Target { get; private set; }
		public float Value { get; private set; }

		public abstract EStatusEffect Status { get; }
		
		public void Apply(ITargeteable target, float value = 0f)
		{
			Target = target;
			Value = value;
			IsApplied = true;
			
			ApplyEffect(target, value);

			messageBus.Notify(new AppliedStatusEffectEvent(target, this));
		}

		/// <summary>
		/// Target and Value keep their last values after removal.
		/// </summary>
		public void Remove(ITargeteable target, float value = 0f)
		{
			IsApplied = false;
			
			RemoveEffect(target, value);
			
			messageBus.Notify(new RemovedStatusEffectEvent(target, this));
		}

		protected abstract void ApplyEffect(ITargeteable target, float value);
		
		protected abstract void RemoveEffect(ITargeteable target, float value);

		public abstract bool IsValidTarget(ITargeteable target);
	}
}
