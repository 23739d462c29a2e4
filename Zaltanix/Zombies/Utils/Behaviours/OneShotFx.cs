/*
 * A pooled particle effect that hands itself back to its PoolByType when finished. Initialize must
 * run before Play, to store the pool and the first ParticleSystem found in the children. After
 * Play, Update watches the system and calls Stop once it is no longer playing. Stop clears the
 * particles and frees the object in the pool, and logs an error if Free returns false.
 */
using Zaltanix.Zombies.Utils.Data;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    public class OneShotFx : MonoBehaviour
    {
        public PoolByType Owner { get; set; }
        public bool IsPlaying { get; protected set; }

        protected ParticleSystem _particleSystem;

        public void Initialize(PoolByType owner) {
            Owner = owner;
            IsPlaying = false;
            _particleSystem = gameObject.GetComponentInChildren<ParticleSystem>();
        }
        
        public virtual void Play() {
            IsPlaying = true;
            _particleSystem.Play();
        }

        public void Stop() {
            IsPlaying = false;
            _particleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            
            if (Owner.Free(gameObject) == false) {
                Debug.LogError("Failed to free one shot " + name);
            }
        }

        protected virtual void Update() {
            if (!IsPlaying) {
                return;
            }
            
            if (!_particleSystem.isPlaying) {
                Stop();
            }
        }
    }
}
