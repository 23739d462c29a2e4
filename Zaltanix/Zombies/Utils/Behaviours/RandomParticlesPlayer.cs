/*
 * Serializable helper that stops all its particle systems on Initialize and plays one at random on
 * Play.
 */
using System;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    [Serializable]
    public class RandomParticlesPlayer
    {
        public ParticleSystem[] particles;

        public void Initialize()
        {
            foreach (ParticleSystem system in particles)
                system.Stop();
        }

        public void Play()
        {
            if (particles.Length > 0)
                particles[UnityEngine.Random.Range(0, particles.Length)].Play();
        }
    }
}
