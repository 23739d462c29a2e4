/*
 * Tracks the hit points of a bound entity, plays sounds and particles for hits, heals and deaths,
 * and publishes events on its own MessageBus. Initialize must run first: it finds the owning
 * ITargeteable, creates the bus, and injects and initializes every sound and particle player.
 * BindTo then attaches an IEntity, whose HealthPoints this component reads and writes, and
 * prepares the battle info bar. ApplyDamage and ApplyHeal pass amounts through the tutorial and
 * status-effect modifiers, keep damage from going below zero and heals from going above capacity,
 * and post DamagedEvent, DeathEvent or HealedEvent. Unbind detaches the entity and hides the bar.
 */
using System;
using Zaltanix.Core.Analytics;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Gameplay.Items;
using Zaltanix.Zombies.Lists;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Combat.Damage;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Systems.Tutorial;
using Zaltanix.Zombies.Views.Combat;
using Zenject;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{

    public class Health : MonoBehaviour, IOwnable, IDamageable, IHealable, Zenject.IInitializable
    {
        #region Events

        /// <summary>
        /// Base of the events posted on MessageBus: Source is whoever caused the change and Target
        /// is always the Owner of this Health.
        /// </summary>
        public abstract class HealthEvent : IMessageBusEvent
        {
            #region Properties

            public ITargeteable Source { get; private set; }
            public ITargeteable Target { get; private set; }

            #endregion

            #region Constructor

            protected HealthEvent(ITargeteable source, ITargeteable target)
            {
                Source = source;
                Target = target;
            }

            #endregion
        }

        public class DamagedEvent : HealthEvent
        {
            #region Properties
            /// <summary>
            /// The amount after the tutorial and status-effect modifiers, not the raw amount passed
            /// to ApplyDamage.
            /// </summary>
            public float Damage { get; private set; }
            #endregion

            #region Constructor

            public DamagedEvent(ITargeteable source, ITargeteable target, float damage) : base(source, target)
            {
                Damage = damage;
            }

            #endregion
        }
        
        public class HealedEvent : HealthEvent
        {
            #region Properties
            /// <summary>
            /// The amount after the status-effect modifier and the capacity cap.
            /// </summary>
            public float HealAmount { get; private set; }
            #endregion

            #region Constructor

            public HealedEvent(ITargeteable source, ITargeteable target, float amount) : base(source, target)
            {
                HealAmount = amount;
            }

            #endregion
        }

        /// <summary>
        /// Posted right after the DamagedEvent of the hit that leaves fewer than 1 hit point.
        /// </summary>
        public class DeathEvent : HealthEvent
        {
            #region Constructor

            public DeathEvent(ITargeteable source, ITargeteable target) : base(source, target)
            {
            }

            #endregion
        }

        #endregion
        
        #region Serialize fields

        /// <summary>
        /// Players are chosen by attack type. Initialize calls Initialize on each of them, so each
        /// one must be assigned.
        /// </summary>
        [Header("Hit")]
        [Header("Sounds")]
        [SerializeField] private RandomSoundPlayer _hitByMeeleeSounds;
        [SerializeField] private RandomSoundPlayer _hitByRangeSounds;
        [Header("Particles")]
        [SerializeField] private RandomParticlesPlayer _hitByMeleeParticles;
        [SerializeField] private RandomParticlesPlayer _hitByRangeParticles;

        [Header("Heal")]
        [Header("Sounds")]
        [SerializeField] private RandomSoundPlayer _healedSounds;
        [Header("Particles")]
        [SerializeField] private RandomParticlesPlayer _healedParticles;

        [Header("Die")]
        [Header("Sounds")]
        [SerializeField] private RandomSoundPlayer _dieByMeleeSounds;
        [SerializeField] private RandomSoundPlayer _dieByRangeSounds;
        [Header("Particles")]
        [SerializeField] private RandomParticlesPlayer _dieByMeleeParticles;
        [SerializeField] private RandomParticlesPlayer _dieByRangeParticles;

        #endregion

        #region Injected fields

        [Inject] private TutorialSystem _tutorialSystem;
        [Inject] private FactionsSystem _factionsSystem;
        /// <summary>
        /// The player faction is compared with the damage source's faction in ModifyDamage and with
        /// the bound entity's faction in ShowHealthBar.
        /// </summary>
        [Inject(Id = "player")] private Faction _playerFaction;
        [Inject(Id = "rival")] private Faction _rivalFaction;

        [Inject] private BattleEntityInfoController _battleEntityInfoController;

        [Inject] private DiContainer _diContainer;
        [Inject] private IAnalyticsProvider _analyticsProvider;

        #endregion
        
        #region Properties

        public ITargeteable Owner { get; private set; }
        /// <summary>
        /// These read through to the bound entity and return 0 while unbound, so IsAlive is false
        /// when nothing is bound.
        /// </summary>
        public float HealthPoints { get { return _entity != null ? _entity.HealthPoints : 0; } }
        public float HealthPointsCapacity { get { return _entity != null ? _entity.HealthPointsCapacity : 0; } }
        public bool IsAlive { get { return HealthPoints > 0; } }
        /// <summary>
        /// Each instance has its own bus, created in Initialize, and it is null before that.
        /// </summary>
        public IMessageBus MessageBus { get; private set; }
        #endregion

        #region Internal Fields
        
        /// <summary>
        /// Set by BindTo and cleared by Unbind. ApplyDamage, ApplyHeal and ShowHealthBar
        /// dereference it directly, so they need a bound entity.
        /// </summary>
        private IEntity _entity;
        private StatusEffectLogic _statusEffectLogic;
        /// <summary>
        /// Disposed before every rebind and on Unbind, so only the current entity's health changes
        /// reach OnHealthPointsChanges.
        /// </summary>
        private IDisposable _healthSubscription;
        private BattleEntityInfo _battleEntityInfo;
        private BattleEntityInfoView _battleEntityInfoView;
        
        #endregion

        /// <summary>
        /// Owner is looked up on this object or its parents, and it must exist because its
        /// StatusEffect is read at once. A missing status effect only logs an error; ModifyDamage
        /// and ModifyHeal then pass amounts through unchanged.
        /// </summary>
        public void Initialize()
        {
            Owner = GetComponentInParent<ITargeteable>();

            _statusEffectLogic = Owner.StatusEffect;

            MessageBus = new MessageBus();

            _diContainer.Inject(_hitByMeeleeSounds);
            _diContainer.Inject(_hitByMeleeParticles);
            
            _diContainer.Inject(_hitByRangeSounds);
            _diContainer.Inject(_hitByRangeParticles);
            
            _diContainer.Inject(_healedSounds);
            _diContainer.Inject(_healedParticles);
            
            _diContainer.Inject(_dieByMeleeSounds);
            _diContainer.Inject(_dieByMeleeParticles);
            
            _diContainer.Inject(_dieByRangeSounds);
            _diContainer.Inject(_dieByRangeParticles);

            _hitByMeeleeSounds.Initialize();
            _hitByMeleeParticles.Initialize();
            
            _hitByRangeSounds.Initialize();
            _hitByRangeParticles.Initialize();
            
            _healedSounds.Initialize();
            _healedParticles.Initialize();
            
            _dieByMeleeSounds.Initialize();
            _dieByMeleeParticles.Initialize();
            
            _dieByRangeSounds.Initialize();
            _dieByRangeParticles.Initialize();

            if (_statusEffectLogic == null)
            {
                Debug.LogError("Missing Status Effect component in " + Owner);
            }
        }

        public float ApplyDamage(ITargeteable source, float damage)
        {
            // A missing source is reported to analytics and the damage is ignored. The method
            // returns 0, the same value it returns after a kill.
            if (source == null)
            {
                ErrorEvent errorEvent = new ErrorEvent("HEALTH_SOURCE_MISSING",
                    ErrorEvent.ESeverity.Error,
                    $"Source of damage to {this} is missing. Ignoring damage.");
                _analyticsProvider.SendEvent(errorEvent);
                return 0;
            }

            // The source must be an IUpdatableView because sourceView is dereferenced next. If its
            // model is not an IEntity, the attack type becomes NONE.
            IUpdatableView sourceView = source as IUpdatableView;
            IEntity sourceEntity = sourceView.BaseModel as IEntity;
            EAttackType attackType = GetAttackType(sourceEntity);

            float damageToApply = ModifyDamage(source, damage, attackType);

            // Hit points never go below zero: with 30 HP and 50 damage, HP becomes 0 rather than
            // -20.
            if (damageToApply > _entity.HealthPoints) {
                _entity.HealthPoints = 0;
            }
            else {
                _entity.HealthPoints -= damageToApply;
            }

            // Hit effects and DamagedEvent fire even when the modifiers reduced the damage to 0.
            OnDamaged(attackType);
            MessageBus.Notify(new DamagedEvent(source, Owner, damageToApply));

            // Death is triggered when fewer than 1 hit point remains, so 0.5 HP counts as dead
            // here. The method then returns 0; otherwise it returns the remaining hit points.
            if (_entity.HealthPoints < 1) {
                OnDie(attackType);
                MessageBus.Notify(new DeathEvent(source, Owner));

                return 0;
            }
            else {
                return _entity.HealthPoints;
            }
        }
        
        /// <summary>
        /// Passes the amount through the status-effect modifier, then caps the result at capacity.
        /// With 80 HP, capacity 100 and a heal of 30, healAmount becomes 20 and HP becomes 100.
        /// Effects and HealedEvent fire for any amount, and the method returns the new HP.
        /// </summary>
        public float ApplyHeal(ITargeteable source, float amount)
        {
            float healAmount = ModifyHeal(source, amount);

            if (_entity.HealthPoints + healAmount > _entity.HealthPointsCapacity)
            {
                healAmount = _entity.HealthPointsCapacity - _entity.HealthPoints;
            }

            _entity.HealthPoints += healAmount;

            OnHealed();
            
            MessageBus.Notify(new HealedEvent(source, Owner, healAmount));

            return _entity.HealthPoints;
        }

        /// <summary>
        /// Resolves the target to its IEntity through the view's model. If either step fails, it
        /// logs an error and leaves the current binding as it is.
        /// </summary>
        public void BindTo(ITargeteable target)
        {
            IUpdatableView targetView = target as IUpdatableView;

            if (targetView == null) {
                Debug.LogError("Target " + target + " is not a view. Impossible to bind to Health component.");
                return;
            }

            IEntity targetEntity = targetView.BaseModel as IEntity;

            if (targetEntity == null) {
                Debug.LogError("Model " + targetView.BaseModel + " is not an Entity. Impossible to bind to Health component.");
                return;
            }

            BindTo(targetEntity);
        }
        
        /// <summary>
        /// Shows and then hides the bar, which creates or refreshes it while leaving it invisible
        /// until OnDamaged activates it on the first hit.
        /// </summary>
        public void BindTo(IEntity entity)
        {
            if (_healthSubscription != null) {
                _healthSubscription.Dispose();
                _healthSubscription = null;
            }
            
            _entity = entity;
            
            ShowHealthBar();
            HideHealthBar();

            _healthSubscription = entity.SubscribeToHealth(OnHealthPointsChanges);
        }

        /// <summary>
        /// The info view is only deactivated, so a later BindTo reuses it instead of asking the
        /// controller for a new one.
        /// </summary>
        public void Unbind()
        {
            if (_healthSubscription != null) {
                _healthSubscription.Dispose();
                _healthSubscription = null;
            }

            _entity = null;

            HideHealthBar();
        }
        
        /// <summary>
        /// The first call asks the controller for a view. Later calls update the same
        /// BattleEntityInfo instance. The ally check comes first, so the leader of a friendly
        /// faction is shown as an ally.
        /// </summary>
        public void ShowHealthBar()
        {
            if (_battleEntityInfoView == null)
            {
                _battleEntityInfo = new BattleEntityInfo
                {
                    Level = _entity.Level,
                    MaximumHealth = _entity.HealthPointsCapacity,
                    Target = transform
                };
                _battleEntityInfoView = _battleEntityInfoController.Show(_battleEntityInfo);
            }
            else
            {
                _battleEntityInfo.Level = _entity.Level;
                _battleEntityInfo.MaximumHealth = _entity.HealthPointsCapacity;
                _battleEntityInfo.Target = transform;
            }

            _battleEntityInfoView.UpdateView(_battleEntityInfo);
            
            bool isAlly = _factionsSystem.IsFriend(_playerFaction, _entity.Faction);
            bool isLeader = _entity is Character character && character.IsLeader;

            if (isAlly) {
                _battleEntityInfoView.AsAlly();
            }
            else if (isLeader) {
                _battleEntityInfoView.AsLeader();
            }
            else {
                _battleEntityInfoView.AsEnemy();
            }
        }
        
        /// <summary>
        /// Only deactivates the view and keeps it for reuse.
        /// </summary>
        public void HideHealthBar()
        {
            if (_battleEntityInfoView != null) {
                _battleEntityInfoView.gameObject.SetActive(false);
            }
        }
        
        private void OnHealthPointsChanges(float healthPoints) {
        }
        
        /// <summary>
        /// Until the guided tutorial is finished, damage from any source whose faction is an enemy
        /// of the player is reduced to 0. After that, status effects decide the amount.
        /// </summary>
        private float ModifyDamage(ITargeteable source, float damage, EAttackType attackType) {
            if (_tutorialSystem.IsTutorialGuidedFinished == false && _factionsSystem.IsEnemy(_playerFaction, source.Faction)) {
                return 0;
            }

            if (_statusEffectLogic != null) {
                return _statusEffectLogic.ModifyDamageReceived(damage, attackType);
            }

            return damage;
        }

        private float ModifyHeal(ITargeteable source, float amount) {
            if (_statusEffectLogic != null) {
                return _statusEffectLogic.ModifyHealingReceived(amount);
            }

            return amount;
        }

        /// <summary>
        /// Only Character and RoomImprovement carry an attack type. Any other entity, or none,
        /// yields NONE, which OnDamaged and OnDie log as an error.
        /// </summary>
        private static EAttackType GetAttackType(IEntity entity) {
            if (entity == null)  {
                return EAttackType.NONE;
            }

            if (entity is Character characterEntity) {
                return characterEntity.AttackType;
            }

            if (entity is RoomImprovement roomImprovementEntity) {
                return roomImprovementEntity.AttackType;
            }

            return EAttackType.NONE;
        }

        /// <summary>
        /// Re-activates the health bar on every hit, so BindTo must already have created it. TRAP
        /// hits reuse the melee particles and play no sound.
        /// </summary>
        private void OnDamaged(EAttackType attackType)
        {
            _battleEntityInfoView.gameObject.SetActive(true);
            
            switch (attackType)
            {
                case EAttackType.MELEE:
                    _hitByMeeleeSounds.Play();
                    _hitByMeleeParticles.Play();
                    break;
                case EAttackType.RANGED:
                    _hitByRangeSounds.Play();
                    _hitByRangeParticles.Play();
                    break;
                case EAttackType.TRAP:
                    _hitByMeleeParticles.Play();
                    break;
                default:
                    Debug.LogError("Damage received from attack with no type.");
                    break;
            }
        }

        private void OnHealed()
        {
            _healedSounds.Play();
            _healedParticles.Play();
        }

        /// <summary>
        /// Chooses the death effects by attack type in the same way as OnDamaged, then hides the
        /// health bar.
        /// </summary>
        private void OnDie(EAttackType attackType)
        {
            switch (attackType)
            {
                case EAttackType.MELEE:
                    _dieByMeleeSounds.Play();
                    _dieByMeleeParticles.Play();
                    break;
                case EAttackType.RANGED:
                    _dieByRangeSounds.Play();
                    _dieByRangeParticles.Play();
                    break;
                case EAttackType.TRAP:
                    _dieByMeleeParticles.Play();
                    break;
                default:
                    Debug.LogError("Death from attack with no type.");
                    break;
            }
            
            HideHealthBar();
        }

    }
}
