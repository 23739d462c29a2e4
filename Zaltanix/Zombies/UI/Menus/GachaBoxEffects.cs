/*
 * Triggers the visual and audio effects of a gacha chest. Three particle systems cover the fall,
 * the opening and the card drop, and each box kind has its own fall and open sound methods, played
 * on the FX audio category. The PvP, PvE and Pack5 variants all play the treasurebox5 clips, while
 * Pack10 and Pack20 use their own clips. GachaPrizeMenu reads this component from the active chest
 * animator and calls HideChestOpenParticles when the menu hides.
 */
using UnityEngine;
using Zenject;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Zombies.Systems;

namespace Zaltanix.Zombies.UI.Menus
{
    public class GachaBoxEffects : MonoBehaviour
    {
        [ Inject ]
        OneShotFXSystem _fxSystem;
        [ Inject ]
        AudioSystem _audioSystem;
        
        [ Header("References - Particles") ]
        public ParticleSystem fallParticles;
        public ParticleSystem openParticles;
        public ParticleSystem cardDropParticles;

        public void ShowChestFallParticles()
        {
            // Passing true also plays every child particle system under fallParticles.
            fallParticles.Play(true);
        }

        public void ShowChestOpenParticles()
        {
            openParticles.Play(true);
        }

        public void HideChestOpenParticles()
        {
            // StopEmittingAndClear also removes particles that are already alive, so nothing
            // lingers after the chest is put away; true applies this to child systems as well.
            openParticles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
        public void ShowDropParticles()
        {
            cardDropParticles.Play(true);
        }

        public void PlayDropSound()
        {

        }

        public void PlayPvPBoxFallSound()
        {
            // Audio is chosen by string clip key, so renaming a clip means updating every method
            // that uses that key.
            _audioSystem.Play("treasurebox5_fall", AudioSystem.ECategory.FX);
        }

        public void PlayPvPBoxOpenSound()
        {
            _audioSystem.Play("treasurebox5_open", AudioSystem.ECategory.FX);
        }

        public void PlayPvEBoxFallSound()
        {
            _audioSystem.Play("treasurebox5_fall", AudioSystem.ECategory.FX);
        }

        public void PlayPvEBoxOpenSound()
        {
            _audioSystem.Play("treasurebox5_open", AudioSystem.ECategory.FX);
        }

        public void PlayPack5BoxFallSound()
        {
            _audioSystem.Play("treasurebox5_fall", AudioSystem.ECategory.FX);
        }

        public void PlayPack5BoxOpenSound()
        {
            _audioSystem.Play("treasurebox5_open", AudioSystem.ECategory.FX);
        }

        public void PlayPack10BoxFallSound()
        {
            _audioSystem.Play("treasurebox10_fall", AudioSystem.ECategory.FX);
        }

        public void PlayPack10BoxOpenSound()
        {
            _audioSystem.Play("treasurebox10_open", AudioSystem.ECategory.FX);
        }

        public void PlayPack20BoxFallSound()
        {
            _audioSystem.Play("treasurebox20_fall", AudioSystem.ECategory.FX);
        }

        public void PlayPack20BoxOpenSound()
        {
            _audioSystem.Play("treasurebox20_open", AudioSystem.ECategory.FX);
        }
    }
}
