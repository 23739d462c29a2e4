/*
 * Grows a blast from zero to its configured range over duration and applies every IEffectApplier
 * on the same GameObject to each target that enters the growing area. Play saves the configured
 * Range as FinalRange, enables the tracker and subscribes to its enter events. Update sets Range
 * each frame by interpolating toward FinalRange, then calls Stop once duration has passed. Stop
 * unsubscribes, disables the tracker and puts Range back to FinalRange. With affectSelf set, the
 * owner gets the appliers on Play and their Remove on Stop.
 */
using Zaltanix.Messaging;
using Zaltanix.Zombies.Gameplay.Effects;
using Zaltanix.Zombies.Model.Skills.Actions;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Gameplay.Explosions
{
    [RequireComponent(typeof(TargetTracker))]
    public class Explosion : MonoBehaviour, IInitializable
    {
        [Header("Parameters")]
        public AnimationCurve rangeOverTime;
        public float duration;
        public bool affectSelf;

        [Header("References")]
        public ParticleSystem particlesOnPlay;

        public float Range
        {
            get { return this.TargetTracker.Range; }
            set { this.TargetTracker.Range = value; }
        }

        public ITargeteable Owner { get; set; }
        public bool IsPlaying { get; private set; }

        protected TargetTracker TargetTracker { get; private set; }
        protected float FinalRange { get; private set; }
        protected float TimeElapsed { get; private set; }
        /// <summary>
        /// Collected once in Initialize; applier components added later are not used.
        /// </summary>
        protected IEffectApplier[] EffectAppliers { get; private set; }

        public void Initialize()
        {
            this.TargetTracker = this.GetComponent<TargetTracker>();
            this.EffectAppliers = this.GetComponents<IEffectApplier>();
        }

        public void Play()
        {
            if (this.IsPlaying) return;
            this.IsPlaying = true;
            this.TargetTracker.MessageBus.Subscribe<TargetTracker.TargetEnterTrackingAreaEvent>(this.OnTargetEnterEvent);
            this.TargetTracker.enabled = true;
            // Update overwrites Range, so the configured value must be saved before the growth
            // starts.
            this.FinalRange = this.Range;
            this.TimeElapsed = 0.0f;

            if (this.affectSelf)
            {
                foreach (IEffectApplier effectApplier in this.EffectAppliers)
                {
                    // Owner is assigned before each Apply so that the damage or healing is
                    // credited to it.
                    effectApplier.Owner = this.Owner;
                    effectApplier.Apply(this.Owner);
                }
            }

            if (this.particlesOnPlay != null)
            {
                this.particlesOnPlay.Play(true);
            }
        }

        public void Stop()
        {
            if (!this.IsPlaying) return;
            this.IsPlaying = false;
            this.TargetTracker.MessageBus.UnSubscribe<TargetTracker.TargetEnterTrackingAreaEvent>(this.OnTargetEnterEvent);
            this.TargetTracker.enabled = false;
            // Needed when Stop is called before the growth ends, so the next Play reads the
            // configured range and not a partial one.
            this.Range = this.FinalRange;

            if (this.affectSelf)
            {
                foreach (IEffectApplier effectApplier in this.EffectAppliers)
                {
                    effectApplier.Remove(this.Owner);
                }
            }

            if (this.particlesOnPlay != null)
            {
                this.particlesOnPlay.Stop(true);
            }
        }

        private void OnTargetEnterEvent(IMessageBusEvent eventData)
        {
            var data = eventData as TargetTracker.TargetEnterTrackingAreaEvent;

            foreach (IEffectApplier effectApplier in this.EffectAppliers)
            {
                effectApplier.Owner = this.Owner;
                effectApplier.Apply(data.Target);
            }
        }
        
        void Update()
        {
            if (!this.IsPlaying) return;
            float t = this.TimeElapsed / this.duration;
            // Example: FinalRange 4, duration 0.5 and 0.25 seconds elapsed give a range of 2;
            // Mathf.Lerp clamps t at 1.
            float range = Mathf.Lerp(0.0f, FinalRange, t);
            this.Range = range;
            if (this.TimeElapsed >= this.duration)
            {
                this.Stop();
            }
            else
            {
                this.TimeElapsed += Time.deltaTime;
            }
        }

        void Awake()
        {
            this.Initialize();
        }
    }
}
