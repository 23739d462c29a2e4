/*
 * Builds a one-step DOTween sequence that moves this transform to a configured position over a
 * configured duration. The move is in local or world space depending on _isLocal, and eased by a
 * curve.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Zaltanix.Zombies.UI.Animations
{
    public class PositionAnimated : Animated
    {
        /// <summary>
        /// Inspector range is 0 to 10 seconds.
        /// </summary>
        [SerializeField, Range(0f, 10f)]
        private float _duration;
        [SerializeField]
        private bool _isLocal;
        [SerializeField]
        private Vector3 _position;
        /// <summary>
        /// The default linear curve from (0,0) to (1,1) gives constant speed over the move.
        /// </summary>
        [SerializeField]
        private AnimationCurve _speedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        public override Sequence Animation()
        {
            var sequence = DOTween.Sequence();
            if (_isLocal)
            {
                sequence.Append(transform.DOLocalMove(_position, _duration)
                    .SetEase(_speedCurve));
            }
            else
            {
                sequence.Append(transform.DOMove(_position, _duration)
                    .SetEase(_speedCurve));
            }
            return sequence;
        }
    }
}
