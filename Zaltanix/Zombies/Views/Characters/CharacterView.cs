/*
 * Ties a Character model to its in-scene components and acts as its ITargeteable. Show looks up
 * health, status, AI, movement and stats components and wires them in a fixed order. It fills the
 * character's health to capacity and listens for death. Clean undoes the health binding and
 * subscription and clears statuses and stats. A stun from StatusEffectLogic switches off movement
 * and attacks until it ends.
 */
using UnityEngine;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Gameplay.Stats;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Behaviours;

namespace Zaltanix.Zombies.Views.Characters
{
    public class CharacterView : View<Character>, ITargeteable
    {
        public Faction Faction => Model.Faction;
        public Health Health { get; private set; }
        public StatusEffectLogic StatusEffect { get; private set; }
        public Vector3 Position => transform.position;
        public AIEntityController AiController { get; private set; }
        public bool IsVisible { get; private set; }
        public MovementController MovementController { get; private set; }
        public CharacterStats Stats { get; private set; }

        protected override void Show(Character model)
        {
            // Components are fetched on every Show; health is searched among inactive children
            // too.
            Health = GetComponentInChildren<Health>(true);
            StatusEffect = GetComponentInChildren<StatusEffectLogic>();
            AiController = GetComponent<AIEntityController>();
            MovementController = GetComponent<MovementController>();
            Stats = GetComponent<CharacterStats>();

            // Callbacks are hooked before anything else so a stun during setup already toggles
            // actions.
            StatusEffect.Initialize(OnStatusGiven, OnStatusRemoved);
            Stats.UpdateView(model);
            // Runs after Stats.UpdateView because the speed is read from this view's Stats total.
            MovementController.RefreshMovementSpeed();
            // Health is filled to capacity before the Health component initializes and binds, so
            // it starts from full points.
            model.HealthPoints = model.HealthPointsCapacity;
            Health.Initialize();
            Health.BindTo(model);
            Health.MessageBus.Subscribe<Health.DeathEvent>(OnDeathEvent);
            AiController.Initialize(this, null);
            AiController.EnableBehaviourTree();
            MakeVisible();
        }

        public override void Clean()
        {
            // Mirrors the Show subscription so a reused view does not react to an old death event.
            Health.MessageBus.UnSubscribe<Health.DeathEvent>(OnDeathEvent);
            Health.Unbind();
            StatusEffect.CancelAllStatus();
            Stats.Clean();
            base.Clean();
        }

        public void MakeVisible()
        {
            IsVisible = true;
        }

        public void MakeInvisible()
        {
            IsVisible = false;
        }

        private void OnDeathEvent(IMessageBusEvent eventData)
        {
            // On death every status is dropped, movement stops and the AI is told; the stun
            // callbacks may also fire here while statuses are cancelled.
            StatusEffect.CancelAllStatus();
            MovementController.ToggleMovementLogic(false);
            AiController.OnDeath();
        }

        private void OnStatusGiven(StatusEffectLogic.EState state)
        {
            // Because StatusEffectLogic reports a state only when it first appears, a repeated
            // stun does not disable actions twice.
            if (state == StatusEffectLogic.EState.Stunned)
                ToggleActions(false);
        }

        private void OnStatusRemoved(StatusEffectLogic.EState state)
        {
            if (state == StatusEffectLogic.EState.Stunned)
                ToggleActions(true);
        }

        private void ToggleActions(bool enabled)
        {
            MovementController.ToggleMovementLogic(enabled);
            AiController.ToggleAttack(enabled);
        }
    }
}
