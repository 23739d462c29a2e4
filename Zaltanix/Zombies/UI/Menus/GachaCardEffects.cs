/*
 * Drives the effects of a revealed gacha card: the reveal and idle particle systems and the card
 * object itself. GachaPrizeMenu calls HideCard and HideIdleParticles on the active card when it
 * hides.
 */
using UnityEngine;
using Zenject;
using Zaltanix.Zombies.Systems;

namespace Zaltanix.Zombies.UI.Menus
{
    public class GachaCardEffects : MonoBehaviour
    {
        [ Inject ]
        OneShotFXSystem _fxSystem;

        [ Header("References") ]
        public ParticleSystem showParticles;
        public GameObject card;

        [ Header("References - Particles") ]
        public ParticleSystem idleParticles;

        public void ShowRevealParticles()
        {
            showParticles.Play(true);
        }

        public void ShowIdleParticles()
        {
            // The object is activated before Play because HideIdleParticles leaves it inactive,
            // and a particle system on an inactive object does not play.
            idleParticles.gameObject.SetActive(true);
            idleParticles.Play(true);
        }

        public void HideIdleParticles()
        {
            idleParticles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            idleParticles.gameObject.SetActive(false);
        }

        public void ShowCard()
        {
            card.SetActive(true);
        }

        public void HideCard()
        {
            card.SetActive(false);
        }
    }
}
