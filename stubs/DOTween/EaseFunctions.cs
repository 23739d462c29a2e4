// Part of the DOTween stand-in (Demigiant DOTween, not served here): Penner easing formulas and AnimationCurve easing of normalized time.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only Linear, InSine and OutBack have their own formula here; any other Ease is eased as
    /// OutQuad, unlike DOTween.
    /// </summary>
    internal static class EaseFunctions
    {
        private const float Overshoot = 1.70158f;

        public static float Evaluate(Ease ease, AnimationCurve curve, float t)
        {
            if (curve != null)
            {
                float length = curve.keys.Length > 0 ? curve.keys[curve.keys.Length - 1].time : 1f;
                return curve.Evaluate(t * length);
            }

            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * (float)(Math.PI / 2.0));
                case Ease.OutBack:
                {
                    float u = t - 1f;
                    return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f;
                }
                default:
                    return -t * (t - 2f);
            }
        }
    }
}
