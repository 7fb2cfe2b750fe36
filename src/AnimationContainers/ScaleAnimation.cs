/*
 * Scales a transform between two fixed local scales. Time and ease go to the AnimationContainer
 * base, and Apply writes the scale for each factor it receives.
 */
using UnityEngine;

namespace AnimationContainers
{
    /// <summary>
    /// Scales a transform between two local scales.
    /// </summary>
    public class ScaleAnimation : AnimationContainer
    {
        private Transform transform;
        private Vector3 from;
        private Vector3 to;

        public ScaleAnimation(Transform transform, Vector3 from, Vector3 to, float time, Ease ease) : base(time, ease)
        {
            this.transform = transform;
            this.from = from;
            this.to = to;
        }

        protected override void Apply(float factor)
        {
            // Works per axis and is not clamped: from (1,1,1) to (2,2,2) at factor 0.5 gives
            // (1.5,1.5,1.5).
            transform.localScale = from + (to - from) * factor;
        }
    }
}
