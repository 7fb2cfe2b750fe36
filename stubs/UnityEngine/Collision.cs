// Stand-in for UnityEngine.Collision and ContactPoint: what a collision message carries. Nothing
// collides by itself; the host (a test) builds one and sends OnCollisionEnter with SendMessage.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public ContactPoint(Vector3 point) { this.point = point; }

        public Vector3 point { get; private set; }
    }

    public class Collision
    {
        public Collision(Collider collider, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        /// <summary>The other collider.</summary>
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint[] contacts { get; private set; }
    }
}
