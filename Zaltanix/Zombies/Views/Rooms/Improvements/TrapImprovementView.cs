/*
 * Runs a trap improvement through two area effects instead of aiming: a fixed-damage area and a
 * stun area, both configured in Show and started when a battle begins. The first time the damage
 * area reports hitting something, the trap plays its animation and stops both areas, so it
 * triggers once per BattleStartedEvent. Show sets one-shot attack mode, resets the animation and
 * subscribes to the shared message bus before running the base Show. Clean stops the areas and
 * unsubscribes, and visibility changes also toggle a separate visible object.
 */
using System;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Gameplay.AreaOfEffect;
using Zaltanix.Zombies.Messages.Combat;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Zombies.States.Events;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Utils.Behaviours;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Views.Rooms.Improvements
{
    public class TrapImprovementView : RoomImprovementView
    {
        private DamageAreaOfEffect _damageAreaOfEffect;
        private StatusAreaOfEffect _statusAreaOfEffect;
        
        [SerializeField]
        private Animation _animation;

        [Inject] private IMessageBus _messageBus;
        [Inject] private AudioSystem _audioSystem;

        /// <summary>
        /// Separate from the base class's private flag of the same name. It guards only the message
        /// bus subscriptions made in this class.
        /// </summary>
        private bool _isSubscribed;
        [SerializeField] private GameObject _visibleObject;

        protected override void Show(RoomImprovement model)
        {
            // A model of another type is ignored, and in that case the base Show does not run
            // either.
            if (!(model is TrapImprovement))
            {
                return;
            }

            attackAsCycle = false;
            _damageAreaOfEffect = GetComponentInChildren<DamageAreaOfEffect>();
            _statusAreaOfEffect = GetComponentInChildren<StatusAreaOfEffect>();
            SetupDamageAreaOfEffect(model, _damageAreaOfEffect);
            SetupStatusAreaOfEffect(model, _statusAreaOfEffect);

            _animation.Stop();
            _animation.Rewind();
            SubscribeToEvents();

            base.Show(model);
        }

        public override void Clean()
        {
            _damageAreaOfEffect.Stop();
            _statusAreaOfEffect.Stop();
            UnSubscribeToEvents();
            
            base.Clean();
        }
        
        /// <summary>
        /// Damage runs for a duration of 320 with four cycles per unit, Round(320 * 4) = 1280
        /// cycles. The damage-speed curve is flat at 1, and min equals max, so every hit deals the
        /// model's DamageAmount.
        /// </summary>
        private void SetupDamageAreaOfEffect(RoomImprovement improvement, DamageAreaOfEffect areaOfEffect)
        {
            areaOfEffect.Duration = 320f;
            areaOfEffect.Cycles = Mathf.RoundToInt(areaOfEffect.Duration * 4f);
            areaOfEffect.DamageSpeed = AnimationCurve.Linear(0, 1, 1, 1);
            
            areaOfEffect.MinDamage = improvement.DamageAmount;
            areaOfEffect.MaxDamage = improvement.DamageAmount;

            areaOfEffect.Initialize();
        }

        /// <summary>
        /// The stun area runs one cycle over the same 320 duration and applies a stun lasting 1.
        /// </summary>
        private void SetupStatusAreaOfEffect(RoomImprovement improvement, StatusAreaOfEffect areaOfEffect)
        {
            areaOfEffect.statusEffectDuration = 1f;
            areaOfEffect.Duration = 320f;
            areaOfEffect.Cycles = 1;
            areaOfEffect.state = StatusEffectLogic.EState.Stunned;

            areaOfEffect.Initialize();
        }

        private void SubscribeToEvents()
        {
            if(_isSubscribed)
            {
                return;
            }

            _isSubscribed = true;

            _messageBus.Subscribe<BattleStartedEvent>(OnBattleStartedEvent);
            _messageBus.Subscribe<AreaOfEffect.EffectAppliedEvent>(OnEnemyAffectedEvent);
            _messageBus.Subscribe<AreaOfEffect.TargetLeaves>(OnEnemyLeavesEvent);
        }

        private void UnSubscribeToEvents()
        {
            if(!_isSubscribed)
            {
                return;
            }

            _isSubscribed = false;

            _messageBus.UnSubscribe<BattleStartedEvent>(OnBattleStartedEvent);
            _messageBus.UnSubscribe<AreaOfEffect.EffectAppliedEvent>(OnEnemyAffectedEvent);
            _messageBus.UnSubscribe<AreaOfEffect.TargetLeaves>(OnEnemyLeavesEvent);
        }

        private void OnBattleStartedEvent(IMessageBusEvent eventData)
        { 
            _damageAreaOfEffect.Play();
            _statusAreaOfEffect.Play();
        }

        /// <summary>
        /// The bus is shared, so only events from this trap's own damage area count. Such an event
        /// plays the animation and stops both areas until the next battle start plays them again.
        /// </summary>
        private void OnEnemyAffectedEvent(IMessageBusEvent eventData)
        {
            var effect = eventData as AreaOfEffect.EffectAppliedEvent;
            if (effect == null)
            {
                return;
            }

            if (effect.Source != _damageAreaOfEffect)
            {
                return;
            }
            
            _animation.Play();
            
            _damageAreaOfEffect.Stop();
            _statusAreaOfEffect.Stop();
        }
        
        private void OnEnemyLeavesEvent(IMessageBusEvent eventData)
        {
            var effect = eventData as AreaOfEffect.TargetLeaves;
            if (effect == null)
            {
                return;
            }

            if (effect.Source != _damageAreaOfEffect)
            {
                return;
            }
        }

        public override void MakeVisible()
        {
            base.MakeVisible();
            _visibleObject.SetActive(true);
        }

        public override void MakeInvisible()
        {
            base.MakeInvisible();
            _visibleObject.SetActive(false);
        }
    }
}
