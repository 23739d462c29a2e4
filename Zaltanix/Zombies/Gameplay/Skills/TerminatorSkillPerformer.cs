/*
 * Runs a timed minigun attack. When performed, it picks the nearest living, non-friendly target in
 * the skill's targeted room. It then builds one DOTween sequence that freezes the caster, winds
 * up, fires a series of damage ticks, winds down, and finally restores movement and attacking.
 * Setup must run before Perform, because it copies the tuning values the sequence reads.
 * Initialize must also run first, to fetch the caster view and animator. The target and each
 * tick's damage are fixed when the sequence is built, not when it plays.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Views.Characters;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Gameplay.Skills
{
	using Core.Game.Audio;
	using Model.Skills;
	using Views.Rooms.Improvements;
	
	public class TerminatorSkillPerformer : MonoBehaviour, ISkillPerformer, IInitializable
	{
		[Inject] private SkillSystem _skillSystem;
		[Inject] private FactionsSystem _factionsSystem;
        [Inject] private AudioSystem _audioSystem;         
		[Inject] private OneShotFXSystem _oneShotFxSystem;
		
		private float _preparationDuration;
		private float _duration;
		private float _initialDamage;
		private float _finalDamage;

		/// <summary>
		/// Maps tick progress (from 0 up to, but never reaching, 1) to the blend between initial
		/// and final damage. The default linear curve leaves progress unchanged.
		/// </summary>
		[SerializeField] private AnimationCurve _damageCurve = AnimationCurve.Linear(0, 0, 1, 1);
		private int _intervals;
		private float _finishDuration;
		
		private CharacterView _casterView;
		private Animator _animator;
		
		public void Initialize()
		{
			_casterView = GetComponent<CharacterView>();
			_animator = GetComponentInChildren<Animator>();
		}

		public void Perform()
		{
			var targets = FindTargets();
			// With no valid target nothing is scheduled, so the caster is never frozen.
			if(targets.Count == 0)
				return;
			
			var sequence = DOTween.Sequence();
			
			sequence.AppendCallback(() =>
            {
                _casterView.MovementController.ToggleMovementLogic(false);
                _casterView.AiController.CanAttack = false;
				_animator.SetBool("SkillToggle", true);
                _audioSystem.Play("MiniGun_Attack1", category: AudioSystem.ECategory.Sfx3D);
            });
			
			sequence.AppendInterval(_preparationDuration);
			
			//Loop de shooting
			sequence.AppendCallback(() =>
				{
					_animator.SetBool("SkillLoop", true);
                    _audioSystem.Play("MiniGun_Attack2_loop", category: AudioSystem.ECategory.Sfx3D, playMode: AudioSystem.EPlayMode.Loop, priority: AudioSystem.EPriority.High);
				});
			
			// The target is chosen once here, and every damage tick closure captures this same
			// target.
			var target = SelectTarget(targets);
			var interval = _duration/_intervals;
			
			for (int i = 0; i < _intervals; i++)
			{
				// Example: 4 intervals over a duration of 2 give 0.5 s spacing and progress 0,
				// 0.25, 0.5 and 0.75. With a linear curve, the last tick lands 75% of the way to
				// _finalDamage, not at it.
				var percent = i / (float)_intervals;
				percent = _damageCurve.Evaluate(percent);

				// Mathf.Lerp clamps its factor to 0..1, so curve values outside that range yield
				// exactly the initial or final damage.
				var damage = Mathf.Lerp(_initialDamage, _finalDamage, percent);

				sequence.AppendCallback(() =>
				{
					// The animation speeds up as damage ramps, from half speed at progress 0
					// toward full speed.
					_animator.speed = Mathf.Lerp(0.5f, 1f, percent);

					Damage(target, Mathf.RoundToInt(damage));
				});

				sequence.AppendInterval(interval);
			}
			
			sequence.AppendCallback(() =>
			{
				_animator.SetBool("SkillLoop", false);
                _audioSystem.Stop("MiniGun_Attack2_loop");
                _audioSystem.Play("MiniGun_Attack3", category: AudioSystem.ECategory.Sfx3D);
            });

			sequence.AppendInterval(_finishDuration);

			sequence.AppendCallback(() => { _animator.SetBool("SkillToggle", false); });
			
			//Final cooldown
			sequence.AppendInterval(1f);
			
			sequence.AppendCallback(() =>
			              {
				              _casterView.AiController.CanAttack = true;
				              _casterView.MovementController.ToggleMovementLogic(true);
			              });

			sequence.Play();
		}

		public void Setup(Skill skill)
		{
			_preparationDuration = skill.GetFinalValue(0);
			_duration = skill.GetFinalValue(1);
			_initialDamage = skill.GetFinalValue(2);
			_finalDamage = skill.GetFinalValue(3);
			// Skill values use this layout: 0 preparation, 1 duration, 2 initial damage, 3 final
			// damage, 4 tick count and 5 finish time. The tick count is floored, so 3.9 gives 3
			// ticks.
			_intervals = Mathf.FloorToInt(skill.GetFinalValue(4));
			_finishDuration = skill.GetFinalValue(5);
		}
		
		private void Damage(ITargeteable target, int damage)
		{			
			target.Health.ApplyDamage(_casterView, damage);
		}
		
		private ITargeteable SelectTarget(List<ITargeteable> targets)
		{
			// Targets arrive sorted nearest first, so this returns the closest valid one.
			return targets[0];
		}
		
		private List<ITargeteable> FindTargets()
		{
			var targets = new List<ITargeteable>();
			
			targets.AddRange(_skillSystem.FindCharactersInRoom(_casterView.Model.Skill.TargettedRoom));
			targets.AddRange(_skillSystem.FindDefensesInRoom(_casterView.Model.Skill.TargettedRoom));
			
			// Invalid entries are collected first and removed in a second pass, because removing
			// from the list inside its foreach would break the enumerator.
			var invalidTargets = new List<ITargeteable>();
			
			foreach (var target in targets)
			{
				if(IsValidTarget(target))
					continue;
				
                invalidTargets.Add(target);
			}
			
			foreach (var target in invalidTargets)
			{
				targets.Remove(target);
			}
			
			targets = SortByDistance(targets);
			
			return targets;
		}
		
		private bool IsValidTarget(ITargeteable target)
		{
			if(target.Health.IsAlive == false)
				return false;
			
			if(target is TrapImprovementView)
				return false;
			
			if(target is BarbedWireImprovementView)
				return false;
			
			if(_factionsSystem.IsFriend(target.Faction, _casterView.Faction) == true)
				return false;
			
			return true;
		}
		
		private List<ITargeteable> SortByDistance(List<ITargeteable> targets)
		{
			// Nulls sort to the end, and the rest ascend by distance from this performer's
			// transform.
			targets.Sort((a, b) =>
			             {
				             if (a == null && b == null)
					             return 0;

				             if (a == null)
					             return 1;

				             if (b == null)
					             return -1;

				             var fromA = Vector3.Distance(a.Position, transform.position);
				             var fromB = Vector3.Distance(b.Position, transform.position);
				             
				             
				             if (fromA < fromB)
					             return -1;

				             if (fromB < fromA)
					             return 1;
				             
				             return 0;
			             });
			
			return targets;
		}
	}
}
