/*
 * Message bus events for status effect changes. The shared base carries the affected target and
 * the applier, and the two subclasses tell subscribers whether the effect was applied or removed.
 */
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Skills.Actions;

namespace Zaltanix.Zombies.Gameplay.StatusEffects
{
	public abstract class StatusEffectEvent : IMessageBusEvent
	{
		public ITargeteable Target { get; private set; }
		public IStatusEffectApplier Applier { get; private set; }

		protected StatusEffectEvent(ITargeteable target, IStatusEffectApplier applier)
		{
			Target = target;
			Applier = applier;
		}
	}

	public class AppliedStatusEffectEvent : StatusEffectEvent
	{
		public AppliedStatusEffectEvent(ITargeteable target, IStatusEffectApplier applier) : base(target, applier)
		{
		}
	}
	
	public class RemovedStatusEffectEvent : StatusEffectEvent
	{
		public RemovedStatusEffectEvent(ITargeteable target, IStatusEffectApplier applier) : base(target, applier)
		{
		}
	}
}
