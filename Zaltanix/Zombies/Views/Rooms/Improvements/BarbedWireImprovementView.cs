/*
 * Drives a barbed wire improvement that deals damage and applies a stackable BoostedMovement
 * status through two area-of-effect components found among its children. Show looks them up,
 * configures both from the model's damage and attack duration, and subscribes to the message bus.
 * The areas start only when a BattleStartedEvent arrives, and Clean stops them and unsubscribes.
 * Enter and leave events from the damage area keep a count of affected enemies, which drives an
 * animator flag and the effect sound.
 */
using Zaltanix.Core.Game.Audio;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Gameplay.AreaOfEffect;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.States.Events;
using Zaltanix.Zombies.Utils.Behaviours;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Views.Rooms.Improvements {
    public class BarbedWireImprovementView : RoomImprovementView {
        [SerializeField] private Animator _animator;
        [SerializeField] private GameObject _visibleObject;

        [Header("Sound")]
        [SerializeField] private string _effectSoundName;

        private DamageAreaOfEffect _damageAreaOfEffect;
        private StatusAreaOfEffect _statusAreaOfEffect;

        [Inject] private BaseCampController _baseCampController;
        [Inject] private IMessageBus _messageBus;
        [Inject] private AudioSystem _audioSystem;

        /// <summary>
        /// Guards against subscribing twice when Show runs more than once before Clean, and against
        /// unsubscribing twice.
        /// </summary>
        private bool _isSubscribed = false;
        /// <summary>
        /// Number of targets currently inside the damage area, reset on each Show; events from
        /// other areas do not change it.
        /// </summary>
        private int _enemiesAffectedCount = 0;

        protected override void Show(RoomImprovement model) {
            if (!(model is BarbedWireImprovement)) return;

            _enemiesAffectedCount = 0;

            _damageAreaOfEffect = GetComponentInChildren<DamageAreaOfEffect>();
            _statusAreaOfEffect = GetComponentInChildren<StatusAreaOfEffect>();

            SetupDamageAreaOfEffect(model, _damageAreaOfEffect);
            SetupStatusAreaOfEffect(model, _statusAreaOfEffect);

            // attackAsCycle is set to false here, unlike the gun improvement views, which set it
            // to true.
            this.attackAsCycle = false;

            SubscribeToEvents();
            base.Show(model);
        }

        /// <summary>
        /// Uses the components Show looked up, so Clean expects Show to have run with a
        /// BarbedWireImprovement first.
        /// </summary>
        public override void Clean() {
            _damageAreaOfEffect.Stop();
            _statusAreaOfEffect.Stop();
            UnSubscribeToEvents();
            base.Clean();
        }

        public override void MakeVisible() {
            base.MakeVisible();
            _visibleObject.SetActive(true);
        }

        public override void MakeInvisible() {
            base.MakeInvisible();
            _visibleObject.SetActive(false);
        }

        #region Messages

        private void SubscribeToEvents() {
            if (_isSubscribed) return;
            _isSubscribed = true;
            _messageBus.Subscribe<BattleStartedEvent>(OnBattleStartedEvent);
            _messageBus.Subscribe<AreaOfEffect.TargetEnters>(OnEnemyEntersEvent);
            _messageBus.Subscribe<AreaOfEffect.TargetLeaves>(OnEnemyLeavesEvent);
        }

        private void UnSubscribeToEvents() {
            if (!_isSubscribed) return;
            _isSubscribed = false;
            _messageBus.UnSubscribe<BattleStartedEvent>(OnBattleStartedEvent);
            _messageBus.UnSubscribe<AreaOfEffect.TargetEnters>(OnEnemyEntersEvent);
            _messageBus.UnSubscribe<AreaOfEffect.TargetLeaves>(OnEnemyLeavesEvent);
        }

        /// <summary>
        /// The bus delivers enter events from every area of effect, hence the Source check. The
        /// sound starts only on the first entry, when the count goes from 0 to 1, so a second enemy
        /// does not restart it.
        /// </summary>
        private void OnEnemyEntersEvent(IMessageBusEvent eventData) {
            var targetEntersEvent = eventData as AreaOfEffect.TargetEnters;
            if(targetEntersEvent == null) return;
            if(targetEntersEvent.Source != _damageAreaOfEffect) return;
            _enemiesAffectedCount++;

            if (_enemiesAffectedCount > 0) {
                _animator.SetBool("IsEnemyAffected", true);
            }

            if (_enemiesAffectedCount == 1) {
                _audioSystem.Play(_effectSoundName, AudioSystem.EPlayMode.SoundEffect);
            }
        }

        /// <summary>
        /// The animator flag clears and the sound stops once the count falls below 1, that is, when
        /// the last tracked enemy has left.
        /// </summary>
        private void OnEnemyLeavesEvent(IMessageBusEvent eventData) {
            var targetLeavesEvent = eventData as AreaOfEffect.TargetLeaves;
            if(targetLeavesEvent == null) return;
            if(targetLeavesEvent.Source != _damageAreaOfEffect) return;
            _enemiesAffectedCount--;

            if (_enemiesAffectedCount < 1) {
                _animator.SetBool("IsEnemyAffected", false);
                _audioSystem.Stop(_effectSoundName);
            }
        }

        /// <summary>
        /// Both areas stay idle after Show until this event arrives.
        /// </summary>
        private void OnBattleStartedEvent(IMessageBusEvent eventData) {
            _damageAreaOfEffect.Play();
            _statusAreaOfEffect.Play();
        }
        #endregion

        #region Methods
        private void SetupDamageAreaOfEffect(RoomImprovement improvement, DamageAreaOfEffect areaOfEffect) {
            // Per-cycle damage is DamageAmount divided by AttackDuration, raised to at least 1 and
            // rounded up. For example, 12 and 4 give 3, while 2 and 4 give 1. Cycles below becomes
            // round(320 × AttackDuration), e.g. 1280 for an AttackDuration of 4.
            var damageAmount = Mathf.CeilToInt(Mathf.Max(improvement.DamageAmount / improvement.AttackDuration, 1f));

            // Set collider duration
            areaOfEffect.Duration = 320f;
            // Set number of cycles per second
            areaOfEffect.Cycles = Mathf.RoundToInt(areaOfEffect.Duration * improvement.AttackDuration);
            // Damage is not increasing
            areaOfEffect.DamageSpeed = AnimationCurve.Linear(0f, 1f, 1f, 1f);
            // Damage is flat as calculated previously
            areaOfEffect.MinDamage = damageAmount;
            areaOfEffect.MaxDamage = damageAmount;

            areaOfEffect.Initialize();
        }

        private void SetupStatusAreaOfEffect(RoomImprovement improvement, StatusAreaOfEffect areaOfEffect) {
            // Set status effect duration to collider duration + additional 40 secs
            areaOfEffect.statusEffectDuration = 360f;
            areaOfEffect.stackableEffect = true;

            // Set collider duration
            areaOfEffect.Duration = 320f;
            // Set number of cycles per second
            areaOfEffect.Cycles = Mathf.RoundToInt(areaOfEffect.Duration * improvement.AttackDuration);

            areaOfEffect.state = StatusEffectLogic.EState.BoostedMovement;

            areaOfEffect.Initialize();
        }
        #endregion
    }
}
