using UnityEngine;

namespace AnimationContainers
{
    /// <summary>
    /// Animates one value of one object from a start to an end value over a time, shaped by an Ease.
    /// </summary>
    public abstract class AnimationContainer
    {
        protected float time;
        protected Ease ease;

        protected AnimationContainer(float time, Ease ease)
        {
            this.time = time;
            this.ease = ease;
        }

        /// <summary>
        /// Sets the value it has at targetTime, held at the start before 0 and at the end after the
        /// animation's time. Returns true while targetTime lies within the animation, false once it
        /// is past either end.
        /// </summary>
        public bool MoveTo(float targetTime)
        {
            float progress = time > 0f ? Mathf.Clamp01(targetTime / time) : (targetTime < 0f ? 0f : 1f);
            Apply(Evaluate(ease, progress));
            return targetTime >= 0f && targetTime <= time;
        }

        /// <summary>
        /// Sets the value at the eased factor: 0 is the start value, 1 the end value; elastic and back
        /// eases go beyond them on the way.
        /// </summary>
        protected abstract void Apply(float factor);

        /// <summary>
        /// The eased factor at progress t (0 to 1). After Linear, Ease lists each curve as In, Out,
        /// InOut and OutIn, so the member's position gives the curve and its form.
        /// </summary>
        public static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear)
                return t;

            int curve = ((int)ease - 1) / 4;
            switch (((int)ease - 1) % 4)
            {
                case 0:
                    return EaseIn(curve, t);
                case 1:
                    return 1f - EaseIn(curve, 1f - t);
                case 2:
                    return t < 0.5f ? EaseIn(curve, 2f * t) / 2f : 1f - EaseIn(curve, 2f - 2f * t) / 2f;
                default:
                    return t < 0.5f ? (1f - EaseIn(curve, 1f - 2f * t)) / 2f : 0.5f + EaseIn(curve, 2f * t - 1f) / 2f;
            }
        }

        /// <summary>
        /// The "in" form of each curve, in Ease's order: Quad, Cubic, Quart, Quint, Sine, Expo, Circ,
        /// Elastic, Back, Bounce.
        /// </summary>
        private static float EaseIn(int curve, float t)
        {
            switch (curve)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    return Mathf.Pow(t, curve + 2);
                case 4:
                    return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case 5:
                    return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
                case 6:
                    return 1f - Mathf.Sqrt(1f - t * t);
                case 7:
                    if (t <= 0f || t >= 1f)
                        return t;
                    return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
                case 8:
                    return t * t * (2.70158f * t - 1.70158f);
                default:
                    return 1f - BounceOut(1f - t);
            }
        }

        private static float BounceOut(float t)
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
