/*
 * A one-shot effect that moves from originPoint to targetPoint over duration using a DOTween
 * tween. It keeps running for stopDelay seconds more before Stop frees it in the pool. This timer
 * replaces the base class's check of whether the particles are still playing.
 */
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours.Particles
{
    public class TravelParticle : OneShotFx
    {
        [HideInInspector]
        public Vector3 originPoint, targetPoint;
        public float duration;
        public float stopDelay;

        private float _timeElapsed = 0;
        private float _realDuration = 0;

        public override void Play() {
            base.Play();

            transform.position = originPoint;
            transform.DOMove(targetPoint, duration);

            IsPlaying = true;
            _timeElapsed = 0;
            // With duration 1 and stopDelay 0.5, Stop runs after 1.5 seconds.
            _realDuration = duration + stopDelay;
            
            _particleSystem.Play();
        }

        protected override void Update() {
            if (!IsPlaying) return;
            
            if (_timeElapsed >= _realDuration) {
                Stop();
            } else {
                _timeElapsed += Time.deltaTime;
            }
        }
    }
}
