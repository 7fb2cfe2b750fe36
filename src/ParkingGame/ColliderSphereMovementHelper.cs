/*
 * Sets the object's resting height from its sphere collider, using the scaled radius in place of a
 * box's half height. It also draws the sphere and a forward ray as editor gizmos. The height comes
 * from the road's y while both the sphere and Road.Instance exist.
 */
using UnityEngine;


namespace ParkingGame
{
    public class ColliderSphereMovementHelper : MovementHelper
    {
        public Color gizmoColorBase = new Color(1, 1, 1, 0.5f);
        private SphereCollider collider;

        private SphereCollider Collider
        {
            get
            {
                if (collider == null)
                {
                    // Takes the first Collider on the object. If it is not a sphere, the cast
                    // gives null, and the lookup repeats on every later access.
                    collider = GetComponent<Collider>() as SphereCollider;
                }
                return collider;
            }
        }

        protected override float CalculateGroundOffset()
        {
            if (Collider != null && Road.Instance != null)
            {
                // Road top plus the scaled radius, minus the unscaled center offset. Example: road
                // y 0, radius 1, scale.y 2, center.y 0 gives 2.
                return Road.Instance.transform.position.y + collider.radius * transform.localScale.y - collider.center.y;
            }
            else
            {
                // With no sphere collider or no road instance, the current y is returned, so the
                // object keeps its height.
                return transform.position.y;
            }
        }

        public void OnDrawGizmos()
        {
            if (Collider == null)
            {
                return;
            }
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.color = gizmoColorBase;
            // Drawn under the local-to-world matrix, so the object's position, rotation and scale
            // all apply to the sphere.
            Gizmos.DrawSphere(Vector3.zero + Collider.center, collider.radius);

            Gizmos.color = Color.red;
            Gizmos.matrix = Matrix4x4.identity;
            // Starts the radius, scaled by local z scale, ahead of position plus center along
            // forward.
            Gizmos.DrawRay(transform.position + Collider.center + transform.forward * Collider.radius * transform.localScale.z, transform.forward * 2);
        }
    }
}
