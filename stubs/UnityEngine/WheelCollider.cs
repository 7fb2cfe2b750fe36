// Stand-in for the engine's wheel collider: nothing is simulated, so the wheel stays where its
// transform holds it, without suspension travel, steering or spin.
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        protected override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }

        /// <summary>The wheel's place and turn in the world.</summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.TransformPoint(center);
            quat = transform.rotation;
        }
    }
}
