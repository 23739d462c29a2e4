/*
 * A pooled particle effect that times itself rather than polling the particle system. Play resets
 * the timer and chooses a duration, and Update adds frame time until that duration is reached.
 * Stop then halts the particles and frees the object in the pool. Disabling the object while it
 * plays also stops and frees it.
 */
using System;
using Zaltanix.Core.Game.Utils.Pools;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours.Particles
{
    public class OneShotParticle : MonoBehaviour
    {
        public ParticleSystem particles;
        public float duration = 0;
        [HideInInspector]
        public ObjectPool pool;

        protected bool isPlaying = false;
        protected float timeElapsed = 0;
        protected float realDuration = 0;

        public virtual void Play() {
            timeElapsed = 0;
            isPlaying = true;
            
            // If the duration is 0, we will use the one described at the particle system
            if(System.Math.Abs(duration) < 0.001f)
                realDuration = particles.main.duration;
            else
                realDuration = duration;
            
            particles.Play();
        }

        private void OnDisable() {
            if (isPlaying)
                Stop();
        }

        /// <summary>
        /// pool is hidden from the Inspector and dereferenced here, so whoever spawns the object
        /// must set it first.
        /// </summary>
        private void Stop() {
            isPlaying = false;
            particles.Stop();
            pool.Free(gameObject);
        }

        protected virtual void Update() {
            if (!this.isPlaying) return;
            
            // With realDuration 1 at 60 frames per second, Stop runs after about 60 frames.
            if (timeElapsed >= realDuration) {
                Stop();
            } else {
                timeElapsed += Time.deltaTime;
            }
        }
    }
}
