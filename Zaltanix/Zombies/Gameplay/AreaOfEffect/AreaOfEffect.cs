/*
 * Runs a timed area effect on a GameObject that also carries a TargetTracker, with Duration split
 * into Cycles equal slices and subclasses deciding what happens to targets through abstract hooks.
 * Awake builds the state and reports targets already tracked. Play subscribes to the tracker's
 * enter and leave events, calls OnStart and starts cycle 0. Update advances the cycle clock, and
 * FinishCycle then starts the next cycle or calls Stop, which unsubscribes and calls OnFinish.
 * ApplyEffect and RemoveEffect keep AffectedTargets in step with the subclass implementation and
 * announce each change on the injected message bus.
 */
using System.Collections.Generic;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Skills.Actions;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Gameplay.AreaOfEffect
{
    [RequireComponent(typeof(TargetTracker))]
    public abstract class AreaOfEffect : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Base for every event this class publishes; each one carries the publishing area and the
        /// target concerned.
        /// </summary>
        public class Event : IMessageBusEvent
        {
            public AreaOfEffect Source { get; private set; }
            public ITargeteable Target { get; private set; }

            public Event(AreaOfEffect source, ITargeteable target)
            {
                this.Source = source;
                this.Target = target;
            }
        }

        public class TargetEnters : Event
        {
            public TargetEnters(AreaOfEffect source, ITargeteable target) : base(source, target) { }
        }

        public class TargetLeaves : Event
        {
            public TargetLeaves(AreaOfEffect source, ITargeteable target) : base(source, target) { }
        }

        public class EffectAppliedEvent : Event
        {
            public EffectAppliedEvent(AreaOfEffect source, ITargeteable target) : base(source, target) { }
        }

        public class EffectRemovedEvent : Event
        {
            public EffectRemovedEvent(AreaOfEffect source, ITargeteable target) : base(source, target) { }
        }

        /// <summary>
        /// When false, a target already in AffectedTargets is not affected again; when true, each
        /// ApplyEffect adds another entry and another application.
        /// </summary>
        public bool stackableEffect;

        /// <summary>
        /// Delegates to the tracker, so changing it changes the area that produces enter and leave
        /// events.
        /// </summary>
        public float Range
        {
            get { return this.TargetTracker.Range; }
            set { this.TargetTracker.Range = value; }
        }

        public float Duration { get; set; }
        /// <summary>
        /// Must be set before Play, which divides Duration by it.
        /// </summary>
        public int Cycles { get; set; }
        public int CurrentCycle { get; private set; }
        public float CycleElapsedTime { get; private set; }
        public bool IsPlaying { get; private set; }
        public float CycleDuration { get; private set; }

        protected TargetTracker TargetTracker { get; private set; }
        /// <summary>
        /// Holds one entry per application, so a stacked target appears several times.
        /// </summary>
        protected List<ITargeteable> AffectedTargets { get; private set; }
        /// <summary>
        /// Looked up on this object or a parent during Initialize; Unity returns null when none
        /// exists, so subclasses check it.
        /// </summary>
        protected ITargeteable Owner { get; private set; }

        [Inject(Id = "player")]
        protected Faction playerFaction;

        [Inject(Id = "rival")]
        protected Faction rivalFaction;

        [Inject]
        protected IMessageBus messageBus;

        /// <summary>
        /// Called from Awake; the tracker is initialized here so that targets already inside are
        /// passed to OnTargetEnter before any Play.
        /// </summary>
        public void Initialize()
        {
            this.TargetTracker = this.GetComponent<TargetTracker>();
            this.AffectedTargets = new List<ITargeteable>();
            this.Owner = this.GetComponentInParent<ITargeteable>();

            this.TargetTracker.Initialize();
            foreach (ITargeteable target in this.TargetTracker)
            {
                this.OnTargetEnter(target);
            }
        }

        public void Play()
        {
            // Repeated calls while playing do nothing, so the subscriptions are not doubled.
            if (this.IsPlaying) return;
            this.IsPlaying = true;
            // For example, Duration 6 and Cycles 3 give cycles of 2 seconds each.
            this.CycleDuration = this.Duration / this.Cycles;
            // Enter and leave events are read from the tracker's own bus, while this class
            // publishes on the injected messageBus.
            TargetTracker.MessageBus.Subscribe<TargetTracker.TargetEnterTrackingAreaEvent>(this.OnTargetEntersTrackedAreaEvent);
            TargetTracker.MessageBus.Subscribe<TargetTracker.TargetLeaveTrackingAreaEvent>(this.OnTargetLeavesTrackedAreaEvent);
            this.OnStart();
            this.StartCycle(0);
        }

        public void Stop()
        {
            if (!this.IsPlaying) return;
            this.IsPlaying = false;
            TargetTracker.MessageBus.UnSubscribe<TargetTracker.TargetEnterTrackingAreaEvent>(this.OnTargetEntersTrackedAreaEvent);
            TargetTracker.MessageBus.UnSubscribe<TargetTracker.TargetLeaveTrackingAreaEvent>(this.OnTargetLeavesTrackedAreaEvent);
            this.OnFinish();
        }

        protected abstract void OnTargetEnter(ITargeteable target);
        protected abstract void OnTargetLeave(ITargeteable target);
        protected abstract void OnStart();
        protected abstract void OnFinish();
        protected abstract void OnCycleStart(int cycle);
        protected abstract void OnCycleFinish(int cycle);
        protected virtual void Tick(float deltaTime) {}

        protected abstract void ApplyEffectImplementation(ITargeteable target);
        protected abstract void RemoveEffectImplementation(ITargeteable target);

        protected void ApplyEffect(ITargeteable target)
        {
            if (this.AffectedTargets.Contains(target) && !this.stackableEffect) return;
            // A target whose health reports it is not alive is skipped and not recorded.
            if (!target.Health.IsAlive) return;
            // The target is recorded before the implementation runs, so an implementation that
            // calls RemoveEffect on it finds it in the list.
            this.AffectedTargets.Add(target);
            this.ApplyEffectImplementation(target);
            this.messageBus.Notify(new EffectAppliedEvent(this, target));
        }

        protected void RemoveEffect(ITargeteable target)
        {
            if (!this.AffectedTargets.Contains(target)) return;
            this.RemoveEffectImplementation(target);
            // List.Remove drops only the first occurrence, so each stacked application needs its
            // own RemoveEffect.
            this.AffectedTargets.Remove(target);
            this.messageBus.Notify(new EffectRemovedEvent(this, target));
        }

        private void OnTargetEntersTrackedAreaEvent(IMessageBusEvent eventData)
        {
            var data = eventData as TargetTracker.TargetEnterTrackingAreaEvent;
            // The subclass reacts first, then TargetEnters is republished with this area as its
            // source.
            this.OnTargetEnter(data.Target);
            this.messageBus.Notify(new TargetEnters(this, data.Target));
        }

        private void OnTargetLeavesTrackedAreaEvent(IMessageBusEvent eventData)
        {
            var data = eventData as TargetTracker.TargetLeaveTrackingAreaEvent;
            this.OnTargetLeave(data.Target);
            this.messageBus.Notify(new TargetLeaves(this, data.Target));
        }

        private void StartCycle(int cycle)
        {
            this.CurrentCycle = cycle;
            this.CycleElapsedTime = 0;
            this.OnCycleStart(cycle);
        }

        private void FinishCycle()
        {
            this.OnCycleFinish(this.CurrentCycle);
            // With Cycles 3, cycles 0, 1 and 2 run, and finishing cycle 2 calls Stop.
            if (this.CurrentCycle + 1 < this.Cycles)
                this.StartCycle(this.CurrentCycle + 1);
            else
                this.Stop();
        }

        private void Update()
        {
            if (this.IsPlaying)
            {
                // Tick runs on every playing frame, before the cycle check.
                this.Tick(Time.deltaTime);
                // Elapsed time is not advanced on the frame a cycle finishes, and a cycle ends on
                // the first frame its time has reached CycleDuration.
                if (this.CycleElapsedTime >= this.CycleDuration)
                    this.FinishCycle();
                else
                    this.CycleElapsedTime += Time.deltaTime;
            }
        }

        void Awake()
        {
            this.Initialize();
        }

        /// <summary>
        /// In the editor, draws the current Range as a blue wire sphere while playing.
        /// </summary>
        protected void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            if (this.IsPlaying)
            {
                Gizmos.DrawWireSphere(this.transform.position, this.Range);
            }
        }
    }
} 
