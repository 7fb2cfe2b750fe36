// Stand-in for UnityEngine.Collider2D, the base of the 2D colliders: scripts read its world
// bounds. No 2D shape is needed, so none is written.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public abstract Bounds bounds { get; }
    }
}
