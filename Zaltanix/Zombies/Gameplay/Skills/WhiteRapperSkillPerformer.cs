/*
 * Configures and starts a child radio view that applies two boost areas in range. Setup reads a
 * duration, a range and two factor/flat boost pairs from the skill. Perform pushes these onto the
 * radio's first two boost areas and turns it on. Initialize must have found the RadioView before
 * Perform runs.
 */
using System;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Zombies.Gameplay.AreaOfEffect;
using Zaltanix.Zombies.Gameplay.Stats;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Views.Weapons;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Gameplay.Skills
{
	public class WhiteRapperSkillPerformer : MonoBehaviour, ISkillPerformer, IInitializable
	{
		private float _musicDuration;
		private float _musicRange;
		private float _movementBoostFactor;
		private float _movementBoost;
		private float _damageBoost;
		private float _damageBoostFactor;
		private RadioView _radioView;

		public void Initialize()
		{
			_radioView = GetComponentInChildren<RadioView>();
		}
		
		public void Perform()
		{
			_radioView.MusicDuration = _musicDuration;
			_radioView.Range = _musicRange;

			// Area 0 takes the movement boost and area 1 the damage boost, matching the order
			// Setup reads them in.
			var movementAreaOfEffect = _radioView.BoostAreasOfEffect[0];
			movementAreaOfEffect.boostFlat = _movementBoost;
			movementAreaOfEffect.boostFactor = _movementBoostFactor;

			var damageAreaOfEffect = _radioView.BoostAreasOfEffect[1];
			damageAreaOfEffect.boostFlat = _damageBoost;
			damageAreaOfEffect.boostFactor = _damageBoostFactor;
			
			_radioView.TurnOn();
		}

		public void Setup(Skill skill)
		{
			_musicDuration = skill.GetFinalValue(0);
			_musicRange = skill.GetFinalValue(1);
			_movementBoost = GetBoostFlatValue(skill, 0);
			_movementBoostFactor = GetBoostFactorValue(skill, 0);
			_damageBoost = GetBoostFlatValue(skill, 1);
			_damageBoostFactor = GetBoostFactorValue(skill, 1);
		}

		private static float GetBoostFlatValue(Skill skill, int areaOfEffectIndex)
		{
			const int baseIndex = 2;
			const int areasOfEffectCount = 2;

			// After index 1, skill values come in factor/flat pairs per area. Area 0 uses 2
			// (factor) and 3 (flat); area 1 uses 4 and 5.
			return skill.GetFinalValue(baseIndex + areasOfEffectCount * areaOfEffectIndex + 1);
		}
		
		private static float GetBoostFactorValue(Skill skill, int areaOfEffectIndex)
		{
			const int baseIndex = 2;
			const int areasOfEffectCount = 2;

			return skill.GetFinalValue(baseIndex + areasOfEffectCount * areaOfEffectIndex);
		}
	}
}
