/*
 * Keeps a list of the targets whose colliders are inside a sphere trigger, and reports each
 * arrival and departure as an event on its own message bus. A target is found with
 * GetComponentInParent from the entering collider, so a collider on any child object of the target
 * counts. A target is added only once, however many of its colliders enter. Callers read the
 * targets as a copy of the list, through GetTargetsInRange or by enumerating the tracker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Skills.Actions;

namespace Zaltanix.Zombies.Gameplay
{
    [RequireComponent(typeof(SphereCollider))]
    public class TargetTracker : MonoBehaviour, IEnumerable<ITargeteable>
    {
        public class TargetEnterTrackingAreaEvent : IMessageBusEvent
        {
            public ITargeteable Target { get; private set; }

            public TargetEnterTrackingAreaEvent(ITargeteable target)
            {
                Target = target;
            }
        }

        public class TargetLeaveTrackingAreaEvent : IMessageBusEvent
        {
            public ITargeteable Target { get; private set; }

            public TargetLeaveTrackingAreaEvent(ITargeteable target)
            {
                Target = target;
            }
        }

        /// <summary>
        /// Holds no duplicates, because entries are added only after a Contains check.
        /// </summary>
        private readonly List<ITargeteable> _targets = new List<ITargeteable>();
        private SphereCollider _trigger;

        /// <summary>
        /// Each tracker creates its own bus, so listeners subscribe to this tracker's bus and not
        /// to a shared one.
        /// </summary>
        public IMessageBus MessageBus { get; } = new MessageBus();

        /// <summary>
        /// Reads and writes the trigger's radius, so Initialize, which Awake calls, must have run
        /// first.
        /// </summary>
        public float Range
        {
            get { return _trigger.radius; }
            set { _trigger.radius = value; }
        }

        public void Initialize()
        {
            _trigger = GetComponent<SphereCollider>();
            // Making the collider a trigger is what produces the OnTriggerEnter and OnTriggerExit
            // calls below instead of physical collisions.
            _trigger.isTrigger = true;
        }

        public List<ITargeteable> GetTargetsInRange()
        {
            // Returns a copy, so callers can keep or iterate it while trigger calls change the
            // tracker's own list.
            return new List<ITargeteable>(_targets);
        }

        public IEnumerator<ITargeteable> GetEnumerator()
        {
            return GetTargetsInRange().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Awake()
        {
            Initialize();
        }

        private void OnTriggerEnter(Collider other)
        {
            ITargeteable target = other.GetComponentInParent<ITargeteable>();
            // A disabled tracker ignores arrivals, but OnTriggerExit has no such check and still
            // removes targets that leave.
            if (!enabled || target == null || _targets.Contains(target))
                return;

            _targets.Add(target);
            MessageBus.Notify(new TargetEnterTrackingAreaEvent(target));
        }

        private void OnTriggerExit(Collider other)
        {
            ITargeteable target = other.GetComponentInParent<ITargeteable>();
            if (target != null && _targets.Remove(target))
                MessageBus.Notify(new TargetLeaveTrackingAreaEvent(target));
        }
    }
}
