// Stand-in for HOTween (Holoville.HOTween.EaseType, UpdateType): the eases and clocks the game uses, and the curves.
using System;

namespace Holoville.HOTween
{
    /// <summary>
    /// HOTween's EaseType also has sine, quart, circ, elastic and other eases that this stub leaves
    /// out.
    /// </summary>
    public enum EaseType
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseOutQuint,
        EaseInExpo,
        EaseOutExpo,
        EaseInOutBack,
        EaseInBounce
    }

    /// <summary>
    /// HOTween also has LateUpdate and FixedUpdate clocks, which this stub leaves out.
    /// </summary>
    public enum UpdateType
    {
        Update,
        TimeScaleIndependentUpdate
    }

    internal static class Ease
    {
        // Maps the tween's elapsed fraction t (0..1) to its progress along the curve.
        public static float Apply(EaseType ease, float t)
        {
            switch (ease)
            {
                case EaseType.EaseInQuad: return t * t;
                case EaseType.EaseOutQuad: return t * (2f - t);
                case EaseType.EaseInCubic: return t * t * t;
                case EaseType.EaseOutCubic: return 1f + (float)Math.Pow(t - 1f, 3);
                case EaseType.EaseOutQuint: return 1f + (float)Math.Pow(t - 1f, 5);
                case EaseType.EaseInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case EaseType.EaseOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case EaseType.EaseInOutBack:
                {
                    const float s = 1.70158f * 1.525f;
                    float u = t * 2f;
                    if (u < 1f)
                        return 0.5f * u * u * ((s + 1f) * u - s);
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }
                case EaseType.EaseInBounce: return 1f - OutBounce(1f - t);
                default: return t;
            }
        }

        private static float OutBounce(float t)
        {
            if (t < 1f / 2.75f)
                return 7.5625f * t * t;
            if (t < 2f / 2.75f)
                return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f)
                return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }
}
