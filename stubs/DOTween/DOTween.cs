// Stand-in for DOTween's ease settings and ease math (DG.Tweening): the standard easing equations
// for each ease the Timeline part offers, and a custom ease that calls the given function.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween, this enum starts at Linear and has no Unset, no Flash eases and no
    /// INTERNAL_Zero, so its numeric values differ from the library's.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        INTERNAL_Custom
    }

    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    public static class DOTween
    {
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod = 0;
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        private const double HalfPi = Math.PI / 2, TwoPi = Math.PI * 2;

        /// <summary>
        /// Progress at time of duration: 0 at the start, 1 at the end. Back and Elastic overshoot;
        /// a period of 0 gives Elastic 0.3 of the duration (0.45 for InOut).
        /// </summary>
        public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration, float overshootOrAmplitude, float period)
        {
            double t = time / duration, s = overshootOrAmplitude;
            switch (easeType)
            {
                case Ease.Linear: return (float)t;
                case Ease.InSine: return (float)(1 - Math.Cos(t * HalfPi));
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.InQuad: return (float)In(t, 2);
                case Ease.OutQuad: return (float)Out(t, 2);
                case Ease.InOutQuad: return (float)InOut(t, 2);
                case Ease.InCubic: return (float)In(t, 3);
                case Ease.OutCubic: return (float)Out(t, 3);
                case Ease.InOutCubic: return (float)InOut(t, 3);
                case Ease.InQuart: return (float)In(t, 4);
                case Ease.OutQuart: return (float)Out(t, 4);
                case Ease.InOutQuart: return (float)InOut(t, 4);
                case Ease.InQuint: return (float)In(t, 5);
                case Ease.OutQuint: return (float)Out(t, 5);
                case Ease.InOutQuint: return (float)InOut(t, 5);
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1 ? 1 : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    if (t == 0 || t == 1) return (float)t;
                    return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, -20 * t + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - t * t));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return (float)(t < 0.5 ? (1 - Math.Sqrt(1 - 4 * t * t)) / 2 : (Math.Sqrt(1 - Math.Pow(2 * t - 2, 2)) + 1) / 2);
                case Ease.InElastic:
                case Ease.OutElastic:
                case Ease.InOutElastic:
                    return (float)Elastic(easeType, t, duration, s, period);
                case Ease.InBack: return (float)(t * t * ((s + 1) * t - s));
                case Ease.OutBack: return (float)((t - 1) * (t - 1) * ((s + 1) * (t - 1) + s) + 1);
                case Ease.InOutBack:
                    s *= 1.525;
                    return (float)(t < 0.5 ? 2 * t * t * ((s + 1) * 2 * t - s) : ((2 * t - 2) * (2 * t - 2) * ((s + 1) * (2 * t - 2) + s) + 2) / 2);
                case Ease.InBounce: return (float)(1 - Bounce(1 - t));
                case Ease.OutBounce: return (float)Bounce(t);
                case Ease.InOutBounce: return (float)(t < 0.5 ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2);
                default: return customEase(time, duration, overshootOrAmplitude, period);
            }
        }

        private static double In(double t, int power) => Math.Pow(t, power);

        private static double Out(double t, int power) => 1 - Math.Pow(1 - t, power);

        private static double InOut(double t, int power) => t < 0.5 ? Math.Pow(2, power - 1) * Math.Pow(t, power) : 1 - Math.Pow(2 - 2 * t, power) / 2;

        /// <summary>
        /// An amplitude under 1 is raised to 1.
        /// </summary>
        private static double Elastic(Ease ease, double t, double duration, double amplitude, double period)
        {
            if (t == 0 || t == 1)
            {
                return t;
            }

            var inOut = ease == Ease.InOutElastic;
            var p = (period == 0 ? duration * (inOut ? 0.45 : 0.3) : period) / duration;
            amplitude = Math.Max(amplitude, 1);
            var shift = p / TwoPi * Math.Asin(1 / amplitude);
            double Wave(double u, int sign) => amplitude * Math.Pow(2, sign * 10 * u) * Math.Sin((u - shift) * TwoPi / p);
            switch (ease)
            {
                case Ease.InElastic: return -Wave(t - 1, 1);
                case Ease.OutElastic: return 1 + Wave(t, -1);
                default: return t < 0.5 ? -Wave(2 * t - 1, 1) / 2 : 1 + Wave(2 * t - 1, -1) / 2;
            }
        }

        private static double Bounce(double t)
        {
            const double n = 7.5625, d = 2.75;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5 / d) * t + 0.75;
            if (t < 2.5 / d) return n * (t -= 2.25 / d) * t + 0.9375;
            return n * (t -= 2.625 / d) * t + 0.984375;
        }
    }
}
