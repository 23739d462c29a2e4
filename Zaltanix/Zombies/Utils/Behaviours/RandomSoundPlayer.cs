/*
 * Serializable helper that plays one of its sound ids at random through the injected AudioSystem
 * as a 3D sound effect.
 */
using System;
using Zaltanix.Core.Game.Audio;
using Zenject;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    [Serializable]
    public class RandomSoundPlayer
    {
        public string[] sounds;

        [Inject] private AudioSystem _audioSystem;

        public void Initialize()
        {
        }

        public void Play()
        {
            // Integer Random.Range excludes the upper bound, so every index is valid; an empty
            // array plays nothing.
            if (sounds.Length > 0)
                _audioSystem.Play(sounds[UnityEngine.Random.Range(0, sounds.Length)], AudioSystem.ECategory.Sfx3D);
        }
    }
}
