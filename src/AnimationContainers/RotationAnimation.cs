using UnityEngine;

namespace AnimationContainers
{
    /// <summary>
    /// Turns a transform between two local rotations given as Euler angles, angle by angle, so a
    /// turn of more than 180 degrees goes the long way as set.
    /// </summary>
    public class RotationAnimation : AnimationContainer
    {
        private Transform transform;
        private Vector3 from;
        private Vector3 to;

        public RotationAnimation(Transform transform, Vector3 from, Vector3 to, float time, Ease ease) : base(time, ease)
        {
            this.transform = transform;
            this.from = from;
            this.to = to;
        }

        protected override void Apply(float factor)
        {
            transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
        }
    }
}
