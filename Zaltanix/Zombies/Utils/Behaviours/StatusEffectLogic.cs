/*
 * Tracks two kinds of status. EState timers live in a dictionary, count down every frame, and fire
 * Initialize's callbacks when a state first appears and when it ends. EStatusEffect statuses are
 * handed to the IStatusEffectApplier components among this object's children, and ApplyStatus and
 * RemoveStatus pick those appliers by status. CancelAllStatus clears both kinds. Initialize should
 * run before Apply; until then the null-conditional calls skip the callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Zombies.Gameplay.StatusEffects;
using Zaltanix.Zombies.Model.Combat.Damage;
using Zaltanix.Zombies.Model.Skills.Actions;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    public class StatusEffectLogic : MonoBehaviour
    {
        public enum EState
        {
            Stunned,
            BoostedMovement
        }

        /// <summary>
        /// Seconds left for each active state; a key is present exactly while its state is active.
        /// </summary>
        private readonly Dictionary<EState, float> _remainingTimes = new Dictionary<EState, float>();
        private Action<EState> _onStatusGiven;
        private Action<EState> _onStatusRemoved;

        public void Initialize(Action<EState> onStatusGiven, Action<EState> onStatusRemoved)
        {
            _onStatusGiven = onStatusGiven;
            _onStatusRemoved = onStatusRemoved;
        }

        public void Apply(EState state, float duration, float value)
        {
            // Re-applying an active state only resets its timer and fires no second "given"
            // callback; e.g. Stunned with 0.5 s left, applied again for 2 s, now has 2 s left.
            bool given = !_remainingTimes.ContainsKey(state);
            _remainingTimes[state] = duration;
            if (given)
                _onStatusGiven?.Invoke(state);
        }

        public void CancelEffect(EState state)
        {
            // Remove returns false for a state that is not active, so the removed callback fires
            // once per activation.
            if (_remainingTimes.Remove(state))
                _onStatusRemoved?.Invoke(state);
        }

        public void CancelAllStatus()
        {
            // Keys are copied first because CancelEffect removes entries from the dictionary while
            // this loop runs.
            foreach (EState state in new List<EState>(_remainingTimes.Keys))
                CancelEffect(state);
            // Then undoes every child applier that is currently applied, using the target and
            // value the applier itself holds.
            foreach (IStatusEffectApplier applier in GetComponentsInChildren<IStatusEffectApplier>())
            {
                if (applier.IsApplied)
                    applier.Remove(applier.Target, applier.Value);
            }
        }

        public void ApplyStatus(EStatusEffect status, float duration, float value)
        {
            foreach (IStatusEffectApplier applier in GetComponentsInChildren<IStatusEffectApplier>())
            {
                if (applier.Status != status)
                    continue;
                // Only timed appliers take this call's duration before being applied.
                if (applier is TimedStatusEffectApplier timed)
                    timed.Duration = duration;
                // The target is the nearest ITargeteable on this object or one of its parents.
                applier.Apply(GetComponentInParent<ITargeteable>(), value);
            }
        }

        public void RemoveStatus(EStatusEffect status)
        {
            foreach (IStatusEffectApplier applier in GetComponentsInChildren<IStatusEffectApplier>())
            {
                if (applier.Status == status && applier.IsApplied)
                    applier.Remove(applier.Target, applier.Value);
            }
        }

        public float ModifyDamageReceived(float damage, EAttackType attackType)
        {
            // Damage passes through unchanged whatever the attack type, and healing below does the
            // same.
            return damage;
        }

        public float ModifyHealingReceived(float amount)
        {
            return amount;
        }

        private void Update()
        {
            // Keys are copied because an expired state is removed inside the loop.
            foreach (EState state in new List<EState>(_remainingTimes.Keys))
            {
                _remainingTimes[state] -= Time.deltaTime;
                // E.g. 0.1 s left and a 0.15 s frame gives -0.05, so the state is cancelled this
                // frame; an effect applied with a duration of 0 or less ends on the next Update.
                if (_remainingTimes[state] <= 0f)
                    CancelEffect(state);
            }
        }
    }
}
