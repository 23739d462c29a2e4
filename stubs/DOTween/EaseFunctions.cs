// Part of the DOTween stand-in (Demigiant DOTween, not served here): Penner easing formulas and AnimationCurve easing of normalized time.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class EaseFunctions
    {
        private const float Overshoot = 1.70158f;
        private const float HalfPi = (float)(Math.PI / 2.0);
        private const float TwoPi = (float)(Math.PI * 2.0);

        public static float Evaluate(Ease ease, AnimationCurve curve, float t)
        {
            if (curve != null)
            {
                float length = curve.keys.Length > 0 ? curve.keys[curve.keys.Length - 1].time : 1f;
                return curve.Evaluate(t * length);
            }

            return Evaluate(ease, t);
        }

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine:
                    return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return Pow(t - 1f, 3) + 1f;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 0.5f * Pow(2f * t - 2f, 3) + 1f;
                case Ease.InQuart:
                    return Pow(t, 4);
                case Ease.OutQuart:
                    return 1f - Pow(t - 1f, 4);
                case Ease.InOutQuart:
                    return t < 0.5f ? 8f * Pow(t, 4) : 1f - 0.5f * Pow(2f * t - 2f, 4);
                case Ease.InQuint:
                    return Pow(t, 5);
                case Ease.OutQuint:
                    return Pow(t - 1f, 5) + 1f;
                case Ease.InOutQuint:
                    return t < 0.5f ? 16f * Pow(t, 5) : 0.5f * Pow(2f * t - 2f, 5) + 1f;
                case Ease.InExpo:
                    return t <= 0f ? 0f : (float)Math.Pow(2.0, 10.0 * (t - 1f));
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f)
                        return t <= 0f ? 0f : 1f;
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2.0, 20.0 * t - 10.0) : 1f - 0.5f * (float)Math.Pow(2.0, -20.0 * t + 10.0);
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case Ease.OutCirc:
                    return (float)Math.Sqrt(Math.Max(0f, 1f - (t - 1f) * (t - 1f)));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? 0.5f * (1f - (float)Math.Sqrt(Math.Max(0f, 1f - 4f * t * t)))
                        : 0.5f * ((float)Math.Sqrt(Math.Max(0f, 1f - (2f * t - 2f) * (2f * t - 2f))) + 1f);
                case Ease.InElastic:
                {
                    if (t <= 0f || t >= 1f)
                        return t <= 0f ? 0f : 1f;
                    const float period = 0.3f;
                    return (float)(-Math.Pow(2.0, 10.0 * (t - 1f)) * Math.Sin((t - 1f - period / 4f) * TwoPi / period));
                }
                case Ease.OutElastic:
                {
                    if (t <= 0f || t >= 1f)
                        return t <= 0f ? 0f : 1f;
                    const float period = 0.3f;
                    return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t - period / 4f) * TwoPi / period)) + 1f;
                }
                case Ease.InOutElastic:
                {
                    if (t <= 0f || t >= 1f)
                        return t <= 0f ? 0f : 1f;
                    const float period = 0.45f;
                    float u = 2f * t - 1f;
                    double wave = Math.Sin((u - period / 4f) * TwoPi / period);
                    return u < 0f
                        ? (float)(-0.5 * Math.Pow(2.0, 10.0 * u) * wave)
                        : (float)(0.5 * Math.Pow(2.0, -10.0 * u) * wave) + 1f;
                }
                case Ease.InBack:
                    return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                {
                    float u = t - 1f;
                    return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f;
                }
                case Ease.InOutBack:
                {
                    const float s = Overshoot * 1.525f;
                    float u = 2f * t;
                    if (u < 1f)
                        return 0.5f * (u * u * ((s + 1f) * u - s));
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }
                case Ease.InBounce:
                    return 1f - Bounce(1f - t);
                case Ease.OutBounce:
                    return Bounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
                default:
                    return Evaluate(DOTween.defaultEaseType == Ease.Unset ? Ease.OutQuad : DOTween.defaultEaseType, t);
            }
        }

        private static float Bounce(float t)
        {
            if (t < 1f / 2.75f)
                return 7.5625f * t * t;
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }

            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }

            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        private static float Pow(float f, int p) => (float)Math.Pow(f, p);
    }
}
