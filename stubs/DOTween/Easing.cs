// Stand-in for DOTween: the easing curves behind DG.Tweening.Ease (the standard Penner formulas).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Maps the linear progress of a tween (0 to 1) to its eased progress (Back and Elastic leave 0..1).
    /// </summary>
    internal static class Easing
    {
        /// <summary>
        /// The Back overshoot is fixed at this value for every tween in this stub, whereas DOTween
        /// uses it only as the default and lets a tween set its own overshoot through SetEase.
        /// </summary>
        private const float BackOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Unset: return Evaluate(Ease.OutQuad, t);
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f)
                    {
                        return t <= 0f ? 0f : 1f;
                    }
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case Ease.OutCirc: return (float)Math.Sqrt(Math.Max(0f, 1f - (t - 1f) * (t - 1f)));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? (1f - (float)Math.Sqrt(Math.Max(0f, 1f - 4f * t * t))) / 2
                        : ((float)Math.Sqrt(Math.Max(0f, 1f - (2f - 2f * t) * (2f - 2f * t))) + 1f) / 2;
                case Ease.InElastic: return 1f - Evaluate(Ease.OutElastic, 1f - t);
                // Amplitude and period are fixed here (one wave every 0.3 of the progress),
                // whereas DOTween lets a tween set them through SetEase.
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f)
                    {
                        return t <= 0f ? 0f : 1f;
                    }
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InOutElastic:
                    if (t <= 0f || t >= 1f)
                    {
                        return t <= 0f ? 0f : 1f;
                    }
                    double wave = Math.Sin((20 * t - 11.125) * (2 * Math.PI / 4.5));
                    return t < 0.5f ? (float)(-Math.Pow(2, 20 * t - 10) * wave / 2) : (float)(Math.Pow(2, -20 * t + 10) * wave / 2 + 1);
                case Ease.InBack: return (BackOvershoot + 1f) * t * t * t - BackOvershoot * t * t;
                case Ease.OutBack: return 1f - Evaluate(Ease.InBack, 1f - t);
                case Ease.InOutBack:
                    const float s = BackOvershoot * 1.525f;
                    float u = 2f * t;
                    return u < 1f ? u * u * ((s + 1f) * u - s) / 2 : ((u - 2f) * (u - 2f) * ((s + 1f) * (u - 2f) + s) + 2f) / 2;
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2 : (1f + Bounce(2f * t - 1f)) / 2;
                case Ease.INTERNAL_Zero: return 1f;
                default: return t;
            }
        }

        private static float In(float t, int power)
        {
            return (float)Math.Pow(t, power);
        }

        private static float Out(float t, int power)
        {
            return 1f - (float)Math.Pow(1f - t, power);
        }

        private static float InOut(float t, int power)
        {
            return t < 0.5f ? (float)Math.Pow(2, power - 1) * (float)Math.Pow(t, power) : 1f - (float)Math.Pow(2f - 2f * t, power) / 2;
        }

        private static float Bounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
