// Stand-in for HOTween's ease curves (Holoville.HOTween.Core.Easing): how far along a tween is at each moment.
using System;

namespace Holoville.HOTween.Core.Easing
{
    internal static class EaseCurves
    {
        private const float Back = 1.70158f;

        /// <summary>
        /// The eased position (0 at the start, 1 at the end) at the share t of the duration. A
        /// tween given no ease eases out quadratically, HOTween's default.
        /// </summary>
        public static float Apply(EaseType? p_easeType, float t)
        {
            if (p_easeType == null)
                return -t * (t - 2f);
            switch (p_easeType.Value)
            {
                case EaseType.EaseInBack:
                    return t * t * ((Back + 1f) * t - Back);
                case EaseType.EaseOutBack:
                    {
                        float u = t - 1f;
                        return u * u * ((Back + 1f) * u + Back) + 1f;
                    }
                case EaseType.EaseInElastic:
                    {
                        if (t <= 0f)
                            return 0f;
                        const float period = 0.3f;
                        float u = t - 1f;
                        return -(float)(Math.Pow(2, 10 * u) * Math.Sin((u - period / 4f) * (2 * Math.PI) / period));
                    }
                case EaseType.EaseOutBounce:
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
                case EaseType.EaseOutExpo:
                    return 1f - (float)Math.Pow(2, -10 * t);
                default:
                    return t;
            }
        }
    }
}
