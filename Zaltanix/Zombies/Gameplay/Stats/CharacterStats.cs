/*
 * Keeps per-character stat modifiers on top of level-based base values from the Character model.
 * Show seeds the flat and percentage tables with zero for every stat. Clean empties both tables so
 * the next Show reseeds them. GetStatTotal combines base, percentage and flat. Stacking and
 * unstacking adjust a modifier and then push the new total where it is needed, which here is only
 * movement speed to locomotion. Enumerating yields the stats present in the flat table.
 */
using System;
using Zaltanix.Core.Analytics;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Views.Characters;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Gameplay.Stats
{
	public class CharacterStats : View<Character>, IEnumerable<CharacterStats.EStat>
	{
		[Inject] private IAnalyticsProvider _analytics;
		private Dictionary<EStat, float> _flatModifiers;
		private Dictionary<EStat, float> _percentageModifiers;
		private CharacterView _character;

		protected override void Show(Character model)
		{
			_character = GetComponent<CharacterView>();
			
			if (_flatModifiers == null)
				_flatModifiers = new Dictionary<EStat, float>(4);

			// Reseeds whenever fewer than four entries exist, for example after Clean leaves the
			// table empty. Assigning by key overwrites existing entries rather than duplicating
			// them.
			if (_flatModifiers.Count < 4)
			{
				_flatModifiers[EStat.Health] = 0f;
				_flatModifiers[EStat.Damage] = 0f;
				_flatModifiers[EStat.AttackSpeed] = 0f;
				_flatModifiers[EStat.MovementSpeed] = 0f;
				_flatModifiers[EStat.AbilityPower] = 0f;
			}

			if (_percentageModifiers == null)
				_percentageModifiers = new Dictionary<EStat, float>(4);

			if (_percentageModifiers.Count < 4)
			{
				_percentageModifiers[EStat.Health] = 0f;
				_percentageModifiers[EStat.Damage] = 0f;
				_percentageModifiers[EStat.AttackSpeed] = 0f;
				_percentageModifiers[EStat.MovementSpeed] = 0f;
				_percentageModifiers[EStat.AbilityPower] = 0f;
			}
		}

		public override void Clean()
		{
			_flatModifiers.Clear();
			_percentageModifiers.Clear();
		}

		public float GetBase(EStat stat)
		{
			switch (stat)
			{
				// Bases are read from the model at its current level, so a level change alters
				// totals without touching the modifiers.
				case (EStat.Health):
					return Model.GetHealthPointsCapacity(Model.Level);
					
				case (EStat.Damage):
					return Model.GetDamageAmount(Model.Level);
					
				case (EStat.MovementSpeed):
					return Model.GetMovementSpeed(Model.Level);
					
				case (EStat.AttackSpeed):
					return Model.GetAttackSpeed(Model.Level);
					
				case (EStat.AbilityPower):
					return Model.GetAbilityPower(Model.Level);

				default:
					return 0f;
			}
		}

		public float GetFlatModifier(EStat stat)
		{
			// The Dictionary indexer throws if the stat is absent, which is the case before Show
			// or after Clean.
			return _flatModifiers[stat];
		}

		public void SetFlatModifier(EStat stat, float value)
		{
			_flatModifiers[stat] = value;
		}

		public float StackFlatModifier(EStat stat, float value)
		{
			_flatModifiers[stat] += value;

			UpdateStat(stat);

			return _flatModifiers[stat];
		}

		public float UnstackFlatModifier(EStat stat, float value)
		{
			// Unlike stacking, unstacking a missing stat is reported to analytics as a critical
			// error and returns 0 instead of throwing.
			if (_flatModifiers.ContainsKey(stat) == false)
			{
				_analytics.SendEvent(new ErrorEvent("Stat not found", ErrorEvent.ESeverity.Critical, $"Stat {stat} not found on character {_character.name} for flatModifiers dictionary.\n{Environment.StackTrace}"));
				return 0;
			}
			
			_flatModifiers[stat] -= value;

			UpdateStat(stat);

			return _flatModifiers[stat];
		}

		public float GetPercentageModifier(EStat stat)
		{
			return _percentageModifiers[stat];
		}

		public float StackPercentageModifier(EStat stat, float value)
		{
			_percentageModifiers[stat] += value;

			UpdateStat(stat);

			return _percentageModifiers[stat];
		}
		
		public float UnstackPercentageModifier(EStat stat, float value)
		{
			if (_percentageModifiers.ContainsKey(stat) == false)
			{
				_analytics.SendEvent(new ErrorEvent("Stat not found", ErrorEvent.ESeverity.Critical, $"Stat {stat} not found on character {_character.name} for percentageModifier dictionary.\n{Environment.StackTrace}"));
				return 0;
			}
			
			_percentageModifiers[stat] -= value;

			UpdateStat(stat);
			
			return _percentageModifiers[stat];
		}

		public float GetStatTotal(EStat stat)
		{
			// The percentage scales only the base, and the flat value is added afterward. For
			// example, base 10, percentage -0.3 and flat 2 give 10 × 0.7 + 2 = 9.
			return GetBase(stat) * (1f + GetPercentageModifier(stat)) + GetFlatModifier(stat);
		}

		private void UpdateStat(EStat stat)
		{
			// Only movement speed is pushed out immediately. Other stats take effect when read
			// through GetStatTotal.
			switch (stat)
			{
				case EStat.MovementSpeed:
					var finalValue = GetStatTotal(EStat.MovementSpeed);
					_character.MovementController.Locomotion.SetCurrentMovementSpeed(finalValue);
					break;
			}
		}

		public IEnumerator<EStat> GetEnumerator()
		{
			return _flatModifiers.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		public enum EStat
		{
			Health,
			Damage,
			AttackSpeed,
			MovementSpeed,
			AbilityPower
		}
	}
}
