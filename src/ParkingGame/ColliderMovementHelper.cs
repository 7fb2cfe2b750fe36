/*
 * Sets the object's resting height from its box collider and draws the box in the editor. The
 * height is the road's y plus half the box height, scaled by the local y scale, minus the
 * collider's center y. It falls back to the current height when either the box or the road is
 * absent.
 */
using UnityEngine;


namespace ParkingGame
{
    public class ColliderMovementHelper : MovementHelper
    {
        public Color gizmoColorBase = new Color(1, 1, 1, 0.5f);
        private BoxCollider collider;

        private BoxCollider Collider
        {
            get
            {
                if (collider == null)
                {
                    // Takes the first Collider on the object. If that collider is not a box, the
                    // cast yields null, and the lookup runs again on each later access.
                    collider = GetComponent<Collider>() as BoxCollider;
                }
                return collider;
            }
        }

        protected override float CalculateGroundOffset()
        {
            if (Collider != null && Road.Instance != null)
            {
                // Reads the cached field, which the Collider check above has filled. Example: road
                // y 0, size.y 2, scale.y 3, center.y 0.5 gives 0 + 1 × 3 − 0.5 = 2.5.
                return Road.Instance.transform.position.y + (collider.size.y / 2) * transform.localScale.y - collider.center.y;
            }
            else
            {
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
            Gizmos.DrawCube(Vector3.zero + Collider.center, collider.size);

            Gizmos.color = Color.red;
            Gizmos.matrix = Matrix4x4.identity;
            // The ray is drawn in world space because the matrix was reset. It starts half the
            // scaled depth ahead of position plus center and points 2 units forward.
            Gizmos.DrawRay(transform.position + Collider.center + transform.forward * (Collider.size.z / 2) * transform.localScale.z, transform.forward * 2);
        }
    }
}
