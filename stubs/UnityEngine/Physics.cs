// Stand-in for the engine's physics: geometry only. A collider's world bounds come from its size,
// center or radius and its transform; Raycast hits the nearest active collider's bounds; triggers
// get OnTriggerEnter/OnTriggerExit when their bounds start or stop overlapping another collider's,
// checked each fixed step. Nothing moves by itself and nothing collides.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_Enabled = true;
        internal readonly HashSet<Collider> m_Touching = new HashSet<Collider>();

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal bool IsLive { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }

        protected virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }

        /// <summary>The world box around the local shape.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Vector3 e = local.extents;
                Bounds world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        protected override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        protected override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public bool detectCollisions = true;
        private bool m_Sleeping;

        public bool IsSleeping() { return m_Sleeping; }
        public void Sleep() { m_Sleeping = true; }
        public void WakeUp() { m_Sleeping = false; }

        /// <summary>No forces are simulated: the body keeps its velocity.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) { }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Ray ray = new Ray(origin, direction);
            bool hit = false;
            foreach (Collider c in Host.s_Colliders)
            {
                float distance;
                if (!c.IsLive || c.isTrigger || !c.bounds.IntersectRay(ray, out distance) || distance > maxDistance) continue;
                // As the engine's, a ray does not hit a collider it starts inside.
                if (c.bounds.Contains(origin)) continue;
                if (hit && distance >= hitInfo.distance) continue;
                hit = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = c };
            }
            return hit;
        }

        /// <summary>Sends the trigger messages for overlaps that began or ended since the last step.</summary>
        internal static void Step()
        {
            List<Collider> colliders = new List<Collider>(Host.s_Colliders);
            foreach (Collider trigger in colliders)
            {
                if (!trigger.isTrigger) continue;
                List<Collider> now = new List<Collider>();
                if (trigger.IsLive)
                {
                    Bounds b = trigger.bounds;
                    foreach (Collider other in colliders)
                        if (other != trigger && other.IsLive && b.Intersects(other.bounds)) now.Add(other);
                }
                foreach (Collider other in new List<Collider>(trigger.m_Touching))
                {
                    if (now.Contains(other)) continue;
                    trigger.m_Touching.Remove(other);
                    Send(trigger, other, "OnTriggerExit");
                }
                foreach (Collider other in now)
                {
                    if (!trigger.m_Touching.Add(other)) continue;
                    Send(trigger, other, "OnTriggerEnter");
                }
            }
        }

        /// <summary>The trigger's object hears of the other collider; a plain collider's object (or its
        /// body's) hears of the trigger. Another trigger hears of it in its own pass.</summary>
        private static void Send(Collider trigger, Collider other, string message)
        {
            Host.Notify(trigger.gameObject, message, other);
            if (other.isTrigger) return;
            Host.Notify(other.gameObject, message, trigger);
            Rigidbody body = other.attachedRigidbody;
            if (body != null && body.gameObject != other.gameObject) Host.Notify(body.gameObject, message, trigger);
        }
    }
}
