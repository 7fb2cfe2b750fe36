/*
 * Moves a transform's local position in a straight line between two fixed points. Time and ease go
 * to the AnimationContainer base, and Apply writes the point for each factor it receives.
 */
using UnityEngine;

namespace AnimationContainers
{
    /// <summary>
    /// Moves a transform between two local positions.
    /// </summary>
    public class MoveAnimation : AnimationContainer
    {
        private Transform transform;
        private Vector3 from;
        private Vector3 to;

        public MoveAnimation(Transform transform, Vector3 from, Vector3 to, float time, Ease ease) : base(time, ease)
        {
            this.transform = transform;
            this.from = from;
            this.to = to;
        }

        protected override void Apply(float factor)
        {
            // No clamping here, so a factor of 1.5 lands half the span beyond to.
            transform.localPosition = from + (to - from) * factor;
        }
    }
}
