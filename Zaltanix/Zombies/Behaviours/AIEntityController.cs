/*
 * Runs an entity's timed attack and its move-then-skill action. InitializeAttack stores the
 * duration, range, damage and the two callbacks. EnableBehaviourTree or ToggleAttack(true) then
 * opens the attack gate. StartAttack checks range and flags and starts the Attack coroutine, which
 * waits out the duration, calls the attack callback if attacking is still allowed, then calls the
 * resume callback. PerformAttack (through a child IAttackPerformer or straight to health) and
 * PerformAttackLegacy (a pooled bullet) are the two ways the damage can be dealt.
 */
using System;
using System.Collections;
using UnityEngine;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Gameplay;
using Zaltanix.Zombies.Gameplay.Items.Weapons;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Views.Characters;
using Zenject;

namespace Zaltanix.Zombies.Behaviours
{
    public class AIEntityController : MonoBehaviour
    {
        [Inject(Id = "bullets")] private PoolByType _bullets;
        [Inject] private BaseCampController _baseCampController;

        public bool IsAttacking { get; private set; }
        /// <summary>
        /// Read both before an attack starts and again after its wind-up; StartSkill also refuses
        /// to run while it is false.
        /// </summary>
        public bool CanAttack { get; set; } = true;

        private ITargeteable _owner;
        private ITargeteable _target;
        /// <summary>
        /// False until EnableBehaviourTree or ToggleAttack(true) runs; StartAttack does nothing
        /// while it is false.
        /// </summary>
        private bool _isAttackEnabled;
        private float _attackDuration;
        private float _rangeOfAttack;
        private string _bulletDirectionTag;
        private float _damage;
        private Action<ITargeteable> _performAttack;
        private Action _resumeAfterAttack;

        public void Initialize(ITargeteable owner, SightLogic sightLogic)
        {
            _owner = owner;
        }

        public void EnableBehaviourTree()
        {
            _isAttackEnabled = true;
        }

        public void InitializeAttack(float attackDuration, float rangeOfAttack, bool attackAsCycle, int layerMask, string bulletDirectionTag, Faction faction, float damage, Action<ITargeteable> performAttack, Action resumeAfterAttack)
        {
            _attackDuration = attackDuration;
            _rangeOfAttack = rangeOfAttack;
            _bulletDirectionTag = bulletDirectionTag;
            _damage = damage;
            _performAttack = performAttack;
            _resumeAfterAttack = resumeAfterAttack;
        }

        public void StartAttack(AIEntityController target)
        {
            // Range is measured from this transform to the target's owner, so the target must
            // already be initialized. With range 2, a distance of 2.0 still attacks and 2.01 does
            // not. IsAttacking blocks a second start while one attack is pending.
            if (!_isAttackEnabled || !CanAttack || IsAttacking || Vector3.Distance(transform.position, target._owner.Position) > _rangeOfAttack)
                return;

            _target = target._owner;
            StartCoroutine(Attack());
        }

        private IEnumerator Attack()
        {
            IsAttacking = true;
            yield return new WaitForSeconds(_attackDuration);
            IsAttacking = false;
            // Clearing CanAttack during the wait cancels the hit, but the resume callback below
            // still runs.
            if (CanAttack)
                _performAttack(_target);
            _resumeAfterAttack();
        }

        public void PerformAttack(ITargeteable target, float multiplier)
        {
            IAttackPerformer performer = GetComponentInChildren<IAttackPerformer>();
            // Damage is floored after scaling: 10 × 1.25 = 12.5 deals 12.
            int damage = Mathf.FloorToInt(_damage * multiplier);
            // The performer is looked up on every call; when no child has one, the damage goes
            // straight to the target's health.
            if (performer != null)
                performer.Attack(_owner, target, damage);
            else
                target.Health.ApplyDamage(_owner, damage);
        }

        public void PerformAttackLegacy(ITargeteable target, float multiplier)
        {
            Bullet bullet = _bullets.Provide(_bulletDirectionTag).GetComponent<Bullet>();
            bullet.Initialize();
            // A null target falls back to the one stored by StartAttack. This path passes the
            // scaled damage unrounded, unlike PerformAttack.
            bullet.FireToTarget(_owner, transform.position, target ?? _target, _damage * multiplier);
        }

        public void ToggleAttack(bool enabled)
        {
            _isAttackEnabled = enabled;
            if (enabled)
                return;

            // Stops every coroutine on this behaviour, so a pending Attack never reaches its
            // callbacks and a running MoveAndPerformSkill is cancelled too. IsAttacking is reset
            // here because the stopped coroutine never reaches its own reset.
            StopAllCoroutines();
            IsAttacking = false;
        }

        public void OnDeath()
        {
            ToggleAttack(false);
        }

        // The caster walks to the base camp cell (x, y), targets the room there if asked, then performs its skill.
        public void StartSkill(int x, int y, bool roomTargeting)
        {
            // Skills share the CanAttack gate with attacks.
            if (!CanAttack)
                return;

            // The room at the cell is written into the character's skill before the move starts,
            // so it is in place when Perform runs.
            if (roomTargeting)
                GetComponent<CharacterView>().Model.Skill.TargettedRoom = _baseCampController.GetRoom(_baseCampController.View.Model, x, y);
            // The destination keeps the caster's own z, so only x and y change.
            StartCoroutine(MoveAndPerformSkill(_baseCampController.CellPosition(x, y, transform.position.z)));
        }

        private IEnumerator MoveAndPerformSkill(Vector3 position)
        {
            Locomotion locomotion = GetComponent<Locomotion>();
            locomotion.MoveTo(position);
            // Polls once per frame; the skill runs as soon as the locomotion state is anything
            // other than Moving.
            while (locomotion.State == Locomotion.EState.Moving)
                yield return null;
            GetComponent<ISkillPerformer>().Perform();
        }
    }
}
